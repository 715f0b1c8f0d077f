using System;

namespace ModMenuAPI.Interfaces.Services;

/// <summary>
/// Implemented and registered by the mod menu, which raises the events.
/// </summary>
public interface IEventService : IService
{
    /// <summary>
    /// Calls the handler on every raise of TEvent.
    /// </summary>
    void Subscribe<TEvent>(Action<TEvent> handler);

    /// <summary>
    /// Calls the handler on the first raise of TEvent only.
    /// </summary>
    void SubscribeOnce<TEvent>(Action<TEvent> handler);
}
