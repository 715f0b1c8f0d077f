using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ModMenuAPI;
using ModMenuAPI.Interfaces.Services;
using UnityEngine;
using Xunit;

// The library keeps static state: Service, the collectors and the stand-in's objects.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModMenuAPI.Tests;

/// <summary>
/// Plays the mod menu: registered once for the test run, it raises the menu's events.
/// </summary>
public class TestMenu : IEventService
{
    public static TestMenu Instance { get; private set; }

    [ModuleInitializer]
    internal static void Register() => Instance = (TestMenu) Service.Register<IEventService>(new TestMenu());

    private readonly List<(Type Event, Action<object> Handler, bool Once)> _handlers = new();

    public void Subscribe<TEvent>(Action<TEvent> handler) => _handlers.Add((typeof(TEvent), x => handler((TEvent) x), false));

    public void SubscribeOnce<TEvent>(Action<TEvent> handler) => _handlers.Add((typeof(TEvent), x => handler((TEvent) x), true));

    public void Raise<TEvent>(TEvent menuEvent)
    {
        var raised = _handlers.Where(x => x.Event == typeof(TEvent)).ToList();
        _handlers.RemoveAll(x => x.Event == typeof(TEvent) && x.Once);
        raised.ForEach(x => x.Handler(menuEvent));
    }
}

/// <summary>
/// Plays the game: the level that the spawn tests share. Internals caches the templates once it
/// finds any, so every template exists before the first Spawn.
/// </summary>
public static class Level
{
    public static readonly PlayerManager Player = new GameObject("Player").AddComponent<PlayerManager>();
    public static readonly Runner RunnerTemplate = Character<Runner>("Runner", false);
    public static readonly Goner GonerTemplate = Character<Goner>("Goner", false);

    static Level()
    {
        new GameObject("Core").AddComponent<CoreGameManager>().Players.Add(Player);
        new GameObject("Base").AddComponent<BaseGameManager>().Ec =
            new GameObject("Environment").AddComponent<EnvironmentController>();
        RunnerTemplate.gameObject.AddComponent<Collider>().enabled = false;
    }

    public static List<NPC> Npcs => Singleton<BaseGameManager>.Instance.Ec.Npcs;

    /// <summary>
    /// A character as the game builds one: the NPC, a Looker, a Collider and a SpriteRenderer.
    /// </summary>
    public static TNPC Character<TNPC>(string name, bool active = true) where TNPC : NPC
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(active);
        gameObject.AddComponent<Looker>();
        gameObject.AddComponent<Collider>();
        gameObject.AddComponent<SpriteRenderer>().color = new Color(1f, .2f, .3f, 1f);
        return gameObject.AddComponent<TNPC>();
    }
}

public class Runner : NPC { }

public class Goner : NPC { }
