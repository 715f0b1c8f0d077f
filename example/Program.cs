// Plays the two hosts, the mod menu and the game (with the stand-ins in stubs/), and drives the
// library as a mod would, printing a line per step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModMenuAPI;
using ModMenuAPI.Attributes;
using ModMenuAPI.Characters;
using ModMenuAPI.Events;
using ModMenuAPI.Interfaces.Services;
using Tubble;
using Tubble.Interfaces;
using UnityEngine;

// The menu is registered as the event service before the modifier objects are built. The
// initialized event is raised afterwards, and the tests need that event before a menu open
// refreshes the Enabled editor.
var menu = (Menu) Service.Register<IEventService>(new Menu());
var walkers = new WalkerModifiers();
var sleepers = new SleeperModifiers();
menu.Raise<IModMenuInitializedEvent>(new MenuEvent());

// No CoreGameManager exists yet, so its Instance is null. The tests expect Spawn to add nothing in
// that case, so Exists prints false.
WalkerModifiers.Spawn(1);
Console.WriteLine($"Spawn(1) before the level exists: walkers exist: {walkers.Exists}");

// Spawn needs a template of the type. Without one and without a custom instance, the tests expect
// a NullReferenceException naming the type.
Template<Walker>();
Template<Sleeper>();
// Creating a Singleton component sets its Instance, so these objects become the game managers read
// during spawning.
var player = new GameObject("Player").AddComponent<PlayerManager>();
new GameObject("Core").AddComponent<CoreGameManager>().Players.Add(player);
var environment = new GameObject("Environment").AddComponent<EnvironmentController>();
new GameObject("Base").AddComponent<BaseGameManager>().Ec = environment;

WalkerModifiers.Spawn(3);
SleeperModifiers.Spawn(1);
// SpawnNPC lists copies only in Npcs. Exists and Collection only count them once each copy is
// added to the collector here, giving 3 and 1.
environment.Npcs.ForEach(CharacterCollector<NPC>.Add);
Console.WriteLine($"Spawn(3) walkers, Spawn(1) sleeper: exist: {walkers.Exists}, {sleepers.Exists}; " +
                  $"counts: {walkers.Collection.Count}, {sleepers.Collection.Count}");
// The player is at the origin, cell (0, 0), so copies sit at (5, 0, 5) and start disabled with
// alpha .5.
Console.WriteLine($"Copies disabled: {environment.Npcs.All(x => !x.enabled)}; alpha: " +
                  string.Join(", ", environment.Npcs.Select(x => x.GetComponent<SpriteRenderer>().color.a)));

// The distance from (5, 0, 5) is about 134.4, well past the 22.1 the tests show is far enough, so
// one frame turns the copies back on.
player.transform.position = new Vector3(100, 0, 100);
StandIn.RunFrame();
Console.WriteLine($"Player far away, one frame: copies enabled: {environment.Npcs.All(x => x.enabled)}");

// Setting Enabled to false deactivates the collected walkers. Because editors are kept per object,
// the new collection gets the editor that the open event refreshed, so it shows false.
walkers.Enabled = false;
menu.Raise<IModMenuOpenEvent>(new MenuEvent());
var editor = new ControlCollection(walkers).GetControlByMemberName<IEditor>(nameof(walkers.Enabled));
Console.WriteLine("Walkers Enabled = false, menu open: active: " +
                  string.Join(", ", walkers.Collection.Select(x => x.gameObject.activeSelf)) + $"; editor shows: {editor.Value}");

// The label and help text are read from Texts by name. The checker is ShownOnOpen, which returns
// true for a MenuEvent because it implements IModMenuOpenEvent.
var speed = typeof(WalkerModifiers).GetProperty(nameof(WalkerModifiers.Speed));
var help = speed.GetCustomAttribute<HelpAttribute>();
var range = speed.GetCustomAttribute<ValueRangeAttribute>();
var condition = speed.GetCustomAttribute<ConditionEventAttribute>();
Console.WriteLine($"Speed: label '{speed.GetCustomAttribute<LabelAttribute>().Text}', help '{help.Title}: {help.Text}', " +
                  $"range {range.Min} to {range.Max}; shown when the menu opens: {condition.ConditionMethod(new MenuEvent())}");

// Despawn affects only sleepers, and the destroy happens during the frame, so walkers still exist
// and sleepers do not.
SleeperModifiers.Despawn();
StandIn.RunFrame();
Console.WriteLine($"Sleepers despawned, one frame: exist: walkers {walkers.Exists}, sleepers {sleepers.Exists}");

// Templates start inactive with Looker, Collider and an opaque SpriteRenderer, the parts a spawn
// turns off or fades. The NPC is added last, and Instantiate returns the clone at the same index.
static void Template<TNPC>() where TNPC : NPC
{
    var template = new GameObject(typeof(TNPC).Name);
    template.SetActive(false);
    template.AddComponent<Looker>();
    template.AddComponent<Collider>();
    template.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    template.AddComponent<TNPC>();
}

/// <summary>
/// The mod menu's part: calls each handler of an event as it is raised.
/// </summary>
class Menu : IEventService
{
    /// <summary>
    /// Once marks handlers that are dropped after the first raise of their event type.
    /// </summary>
    private readonly List<(Type Event, Action<object> Handler, bool Once)> _handlers = new();

    public void Subscribe<TEvent>(Action<TEvent> handler) => _handlers.Add((typeof(TEvent), x => handler((TEvent) x), false));

    public void SubscribeOnce<TEvent>(Action<TEvent> handler) => _handlers.Add((typeof(TEvent), x => handler((TEvent) x), true));

    public void Raise<TEvent>(TEvent menuEvent)
    {
        // Handlers are matched on the exact TEvent given to Raise, not on the runtime type of the
        // event object.
        var raised = _handlers.Where(x => x.Event == typeof(TEvent)).ToList();
        // The matching handlers are copied before the once-only ones are removed, so those still
        // run on this raise. Handlers subscribed during the calls wait for the next raise.
        _handlers.RemoveAll(x => x.Event == typeof(TEvent) && x.Once);
        raised.ForEach(x => x.Handler(menuEvent));
    }
}

/// <summary>
/// One class implements both event interfaces so that a single instance serves either raise.
/// </summary>
class MenuEvent : IModMenuInitializedEvent, IModMenuOpenEvent { }

class Walker : NPC { }

class Sleeper : NPC { }

/// <summary>
/// Shaped as a generated resource class.
/// </summary>
class Texts
{
    internal static string SpeedLabel => "Walking speed";
    internal static string SpeedTitle => "Speed";
    internal static string SpeedText => "How fast walkers move.";
}

class WalkerModifiers : AbstractCharacterModifiers<Walker>
{
    /// <summary>
    /// Label and Help look up these Texts properties by name. ValueRange gives 0.5 to 3, and
    /// ConditionEvent points at ShownOnOpen.
    /// </summary>
    [Label<Texts>(nameof(Texts.SpeedLabel)), Help<Texts>(nameof(Texts.SpeedTitle), nameof(Texts.SpeedText)), ValueRange(0.5f, 3f)]
    [ConditionEvent<IModMenuOpenEvent>(true, typeof(WalkerModifiers), nameof(ShownOnOpen))]
    public float Speed { get; set; } = 1f;

    /// <summary>
    /// Takes object because the checker is called with the raised event boxed as object.
    /// </summary>
    private static bool ShownOnOpen(object menuEvent) => menuEvent is IModMenuOpenEvent;
}

class SleeperModifiers : AbstractCharacterModifiers<Sleeper> { }
