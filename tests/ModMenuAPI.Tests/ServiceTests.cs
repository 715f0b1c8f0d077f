/*
 * Registers a store under one interface key, then checks lookups by that key, by an interface
 * derived from it, and by an unregistered interface, which throws KeyNotFoundException.
 */
using System.Collections.Generic;
using ModMenuAPI.Interfaces;
using Xunit;

namespace ModMenuAPI.Tests;

public class ServiceTests
{
    public interface IStore : IService { }

    public interface IKeyedStore : IStore { }

    public interface IUnregistered : IService { }

    private class Store : IKeyedStore { }

    [Fact]
    public void GetFindsTheRegisteredKeyAndInterfacesDerivedFromIt()
    {
        var store = Service.Register<IStore>(new Store());

        Assert.Same(store, Service.Get<IStore>());
        // IKeyedStore was never registered itself; it resolves to the same store because it
        // derives from the IStore key.
        Assert.Same(store, Service.Get<IKeyedStore>());
        Assert.True(Service.IsRegistered<IStore>());
        Assert.True(Service.IsRegistered<IKeyedStore>());
        Assert.False(Service.IsRegistered<IUnregistered>());
        Assert.Throws<KeyNotFoundException>(() => Service.Get<IUnregistered>());
    }
}
