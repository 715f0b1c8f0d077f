using System;
using System.Collections.Generic;
using System.Linq;
using ModMenuAPI.Interfaces;
using FaDe.Common.Extensions;

namespace ModMenuAPI
{
    public class Service
    {
        /// <summary>
        /// Keyed by the type parameter used at registration, not by the instance's runtime type.
        /// </summary>
        private static readonly Dictionary<Type, IService> _services = new Dictionary<Type, IService>();

        public static TService Register<TService>(TService serviceInstance) where TService : IService
        {
            // Registering the same type twice throws ArgumentException from Dictionary.Add.
            _services.Add(typeof(TService), serviceInstance);
            return serviceInstance;
        }

        public static TService Get<TService>() where TService : IService
        {
            var serviceType = typeof(TService);
            if (_services.TryGetValue(serviceType, out var service))
                return (TService) service;

            // Fallback takes the first registered key that is a base type or interface of
            // TService. If there is no match, Value is null and the check below throws.
            service = _services.FirstOrDefault(x => x.Key.IsAssignableFrom(serviceType)).Value;
            if (service is TService transformedService)
                return transformedService;
            else
                throw new KeyNotFoundException($"'{serviceType.Name}' is not implemented in a service that is currently registered.");
        }

        public static bool IsRegistered<TService>() where TService : IService
        {
            var serviceType = typeof(TService);
            if (_services.ContainsKey(serviceType))
                return true;
            // Uses the same base-type search as Get.
            return !_services.FirstOrDefault(x => x.Key.IsAssignableFrom(serviceType)).IsDefault();
        }
    }
}
