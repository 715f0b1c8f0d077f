/*
 * Exercises character modifiers against the stub engine and game. It covers Enabled hiding
 * characters and the subtitles that follow them, and the Enabled editor refresh on menu open. It
 * also covers faded copies spawned on the player's cell until the player walks away, the cases
 * where Spawn throws or does nothing, and Despawn limited to one type. Collectors are static and
 * shared, so each test uses its own NPC subclass or counts copies from a known point. Frames
 * advance only through StandIn.RunFrame, which steps waiting coroutines and then carries out
 * destroys.
 */
using System.Linq;
using ModMenuAPI.Characters;
using ModMenuAPI.Events;
using Tubble;
using Tubble.Interfaces;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace ModMenuAPI.Tests;

public class CharacterModifiersTests
{
    public class Hider : NPC { }

    public class Opener : NPC { }

    public class Orphan : NPC { }

    public class HiderModifiers : AbstractCharacterModifiers<Hider> { }

    public class GonerModifiers : AbstractCharacterModifiers<Goner> { }

    /// <summary>
    /// Counts setter calls so that a test can show a menu refresh writes the editor rather than the
    /// property.
    /// </summary>
    public class OpenerModifiers : AbstractCharacterModifiers<Opener>
    {
        public int SetterCalls { get; private set; }

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                SetterCalls++;
                base.Enabled = value;
            }
        }
    }

    /// <summary>
    /// One class implements both event interfaces, so one instance can be passed to either raise.
    /// </summary>
    private class MenuEvent : IModMenuInitializedEvent, IModMenuOpenEvent { }

    /// <summary>
    /// Builds a subtitle whose soundTran points at the given transform. A subtitle pointing at a
    /// hidden character is expected to hide with it.
    /// </summary>
    private static SubtitleController Subtitle(Transform soundTran)
    {
        var subtitle = new GameObject("Subtitle").AddComponent<SubtitleController>();
        subtitle.soundTran = soundTran;
        return subtitle;
    }

    [Fact]
    public void EnabledShowsAndHidesTheCharactersAndTheirSubtitles()
    {
        var modifiers = new HiderModifiers();
        // No Hider has been collected yet, so both Exists and Enabled read false.
        Assert.False(modifiers.Exists);
        Assert.False(modifiers.Enabled);

        var hiders = new[] {Level.Character<Hider>("Hider"), Level.Character<Hider>("Hider")};
        foreach (var hider in hiders)
            CharacterCollector<NPC>.Add(hider);
        var hidden = Subtitle(hiders[0].transform);
        var other = Subtitle(Level.Player.transform);
        Assert.True(modifiers.Exists);
        Assert.True(modifiers.Enabled);

        // Only the subtitle whose soundTran belongs to a Hider is expected to go inactive; the one
        // on the player stays active.
        modifiers.Enabled = false;
        Assert.All(hiders, x => Assert.False(x.gameObject.activeSelf));
        Assert.False(hidden.gameObject.activeSelf);
        Assert.True(other.gameObject.activeSelf);

        modifiers.Enabled = true;
        Assert.All(hiders, x => Assert.True(x.gameObject.activeSelf));
        Assert.True(hidden.gameObject.activeSelf);
    }

    [Fact]
    public void EachMenuOpenAfterInitializationRefreshesTheEnabledEditor()
    {
        var modifiers = new OpenerModifiers();
        var editor = new ControlCollection(modifiers).GetControlByMemberName<IEditor>(nameof(modifiers.Enabled));
        var opener = Level.Character<Opener>("Opener");
        CharacterCollector<NPC>.Add(opener);

        // The initialized event has not been raised, so this open leaves the editor untouched and
        // its Value still null.
        TestMenu.Instance.Raise<IModMenuOpenEvent>(new MenuEvent());
        Assert.Null(editor.Value);

        TestMenu.Instance.Raise<IModMenuInitializedEvent>(new MenuEvent());
        TestMenu.Instance.Raise<IModMenuOpenEvent>(new MenuEvent());
        Assert.Equal(true, editor.Value);
        opener.gameObject.SetActive(false);
        // The open after a character is deactivated must show false, and SetterCalls stays 0
        // because the refresh goes around the property setter.
        TestMenu.Instance.Raise<IModMenuOpenEvent>(new MenuEvent());
        Assert.Equal(false, editor.Value);
        Assert.Equal(0, modifiers.SetterCalls);
    }

    [Fact]
    public void SpawnFadesTheCopiesOnThePlayersCellUntilThePlayerIsFarAway()
    {
        // Grid cell is floor(13/10), floor(27/10) = (1, 2), and SpawnNPC centres copies at (15, 0,
        // 25), about 2.83 units from the player.
        Level.Player.transform.position = new Vector3(13, 0, 27);
        var before = Level.Npcs.Count;

        AbstractCharacterModifiers<Runner>.Spawn(2);

        var copies = Level.Npcs.Skip(before).ToArray();
        Assert.Equal(2, copies.Length);
        foreach (var copy in copies)
        {
            Assert.IsType<Runner>(copy);
            Assert.NotSame(Level.RunnerTemplate, copy);
            Assert.Equal(new IntVector2(1, 2), IntVector2.GetGridPosition(copy.transform.position));
            // Each copy starts with its component, Looker and colliders disabled and its alpha at
            // .5.
            Assert.False(copy.enabled);
            Assert.False(copy.GetComponent<Looker>().enabled);
            Assert.All(copy.GetComponentsInChildren<Collider>(), x => Assert.False(x.enabled));
            Assert.Equal(.5f, copy.GetComponent<SpriteRenderer>().color.a);
        }

        // The player has not moved, so two frames leave every copy still disabled.
        StandIn.RunFrame();
        StandIn.RunFrame();
        Assert.All(copies, x => Assert.False(x.enabled));

        // The player is now at (13, 0, 47), which is sqrt(4 + 484), about 22.1 units away, so one
        // frame is enough to restore the copies.
        Level.Player.transform.position = new Vector3(13, 0, 47);
        StandIn.RunFrame();
        foreach (var copy in copies)
        {
            Assert.True(copy.enabled);
            Assert.True(copy.GetComponent<Looker>().enabled);
            // GetComponentsInChildren lists only the copy's own components here, so this checks
            // the copy's two colliders in order.
            Assert.Equal(new[] {true, false}, copy.GetComponentsInChildren<Collider>().Select(x => x.enabled));
            Assert.Equal(Level.RunnerTemplate.GetComponent<SpriteRenderer>().color, copy.GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void SpawnNeedsATemplateOrACustomInstanceAndARunningGame()
    {
        Level.Player.transform.position = new Vector3(0, 0, 0);
        // No Orphan template exists and no custom instance is passed, so the exception message is
        // expected to name the type.
        var missing = Assert.Throws<System.NullReferenceException>(() => AbstractCharacterModifiers<Orphan>.Spawn(1));
        Assert.Contains(typeof(Orphan).ToString(), missing.Message);

        var custom = Level.Character<Orphan>("Custom");
        // With a custom instance, the copy is a new object that keeps the instance's name.
        AbstractCharacterModifiers<Orphan>.Spawn(1, custom);
        var copy = Assert.IsType<Orphan>(Level.Npcs.Last());
        Assert.NotSame(custom, copy);
        Assert.Equal("Custom", copy.name);

        var count = Level.Npcs.Count;
        var core = Singleton<CoreGameManager>.Instance;
        // An empty player list and then a null CoreGameManager instance must each make Spawn add
        // nothing. Both are restored afterwards so later tests still find the player.
        core.Players.Clear();
        AbstractCharacterModifiers<Runner>.Spawn(1);
        Singleton<CoreGameManager>.Instance = null;
        AbstractCharacterModifiers<Runner>.Spawn(1);
        Singleton<CoreGameManager>.Instance = core;
        core.Players.Add(Level.Player);
        Assert.Equal(count, Level.Npcs.Count);
    }

    [Fact]
    public void CopyDespawnedWhileWaitingStaysOff()
    {
        Level.Player.transform.position = new Vector3(0, 0, 0);
        AbstractCharacterModifiers<Runner>.Spawn(1);
        var copy = Level.Npcs.Last();

        // Despawn removes the copy from Npcs, and the destroy happens in the first frame. Even
        // after the player moves far off, the copy must stay disabled.
        copy.Despawn();
        StandIn.RunFrame();
        StandIn.RunFrame();
        Level.Player.transform.position = new Vector3(100, 0, 100);
        StandIn.RunFrame();
        Assert.False(copy.enabled);
    }

    [Fact]
    public void DespawnRemovesOnlyTheCharactersOfTheType()
    {
        Level.Player.transform.position = new Vector3(0, 0, 0);
        var modifiers = new GonerModifiers();
        AbstractCharacterModifiers<Goner>.Spawn(2);
        AbstractCharacterModifiers<Runner>.Spawn(1);
        foreach (var npc in Level.Npcs)
            CharacterCollector<NPC>.Add(npc);
        // Only the two Goner copies are listed under Goner, although the Runner copy was collected
        // too.
        Assert.Equal(2, CharacterCollector<Goner>.Collection.Count);

        AbstractCharacterModifiers<Goner>.Despawn();
        Assert.DoesNotContain(Level.Npcs, x => x is Goner);
        // Npcs loses the Goners at once, but the collector only empties after the frame in which
        // the destroys are carried out.
        StandIn.RunFrame();
        Assert.Empty(CharacterCollector<Goner>.Collection);
        Assert.False(modifiers.Exists);
        Assert.Contains(Level.Npcs, x => x is Runner);
        Assert.NotEmpty(CharacterCollector<Runner>.Collection);
    }
}
