/*
 * Checks the item collectors: the static singleton, per-instance and comparer-based ones. It also
 * checks the MonoBehaviour and character collectors that list components by a loose, strict or
 * combined type rule. One helper drives each item collector through the same add and remove
 * sequence and checks both the contents and the events. The component tests rely on
 * StandIn.RunFrame to carry out the destroy that should drop items from every list.
 */
using System;
using System.Collections.Generic;
using ModMenuAPI.Characters;
using ModMenuAPI.Collectors;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Distinct = ModMenuAPI.Collectors.DistinctSingletonCollector<string, ModMenuAPI.Tests.CollectorTests.IgnoreCase>;
using Singletons = ModMenuAPI.Collectors.SingletonCollector<string>;

namespace ModMenuAPI.Tests;

public class CollectorTests
{
    public class IgnoreCase : IEqualityComparer<string>
    {
        public bool Equals(string x, string y) => StringComparer.OrdinalIgnoreCase.Equals(x, y);

        public int GetHashCode(string obj) => StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
    }

    public class Probe : MonoBehaviour { }

    public class SubProbe : Probe { }

    public class LooseItem : LooseMonoBehaviourCollectorItem<Probe> { }

    public class StrictItem : StrictMonoBehaviourCollectorItem<Probe> { }

    public class BothItem : LooseStrictMonoBehaviourCollectorItem<Probe> { }

    /// <summary>
    /// Adding "x" twice and removing it twice must raise ItemAdded and ItemRemoved only once each,
    /// which leaves just "y". Clear at the end leaves the static collectors empty for other tests.
    /// </summary>
    private static void AssertCollects(Action<string> add, Action<string> remove, Action clear,
        Func<IReadOnlyList<string>> collection, Action<Action<string>, Action<string>> subscribe)
    {
        var added = new List<string>();
        var removed = new List<string>();
        subscribe(added.Add, removed.Add);

        add("x");
        add("x");
        add("y");
        remove("x");
        remove("x");
        Assert.Equal(new[] {"x", "y"}, added);
        Assert.Equal(new[] {"x"}, removed);
        Assert.Equal(new[] {"y"}, collection());

        clear();
        Assert.Empty(collection());
    }

    [Fact]
    public void ItemCollectorsIgnoreRepeatsAndRaiseEachEventOnce()
    {
        AssertCollects(Singletons.Add, Singletons.Remove, Singletons.Clear, () => Singletons.Collection, (added, removed) =>
        {
            Singletons.ItemAdded += added;
            Singletons.ItemRemoved += removed;
        });
        // Unlike the static collectors, this one keeps its items per instance.
        var instances = new InstanceCollector<string>();
        AssertCollects(instances.Add, instances.Remove, instances.Clear, () => instances.Collection, (added, removed) =>
        {
            instances.ItemAdded += added;
            instances.ItemRemoved += removed;
        });
        AssertCollects(Distinct.Add, Distinct.Remove, Distinct.Clear, () => Distinct.Collection, (added, removed) =>
        {
            Distinct.ItemAdded += added;
            Distinct.ItemRemoved += removed;
        });
    }

    [Fact]
    public void DistinctCollectorAddsAndRemovesByTheComparer()
    {
        // "A" equals "a" under IgnoreCase, so it is not added. Removing "A" removes the stored
        // "a".
        Distinct.Add("a");
        Distinct.Add("A");
        Assert.Equal(new[] {"a"}, Distinct.Collection);

        Distinct.Remove("A");
        Assert.Empty(Distinct.Collection);
    }

    [Fact]
    public void ComponentItemsAreListedByTheirRuleUntilDestroyed()
    {
        var probe = new GameObject("Probe").AddComponent<SubProbe>();
        // Adding the same component twice through each collector tests that repeats are ignored.
        for (var i = 0; i < 2; i++)
        {
            MonoBehaviourCollector<Probe, LooseItem>.Add(probe);
            MonoBehaviourCollector<Probe, StrictItem>.Add(probe);
            MonoBehaviourCollector<Probe, BothItem>.Add(probe);
        }

        // The loose item is expected only under the runtime type SubProbe and the strict item only
        // under Probe, while BothItem appears under both.
        Assert.Single(MonoBehaviourCollector<SubProbe, LooseItem>.Collection);
        Assert.Empty(MonoBehaviourCollector<Probe, LooseItem>.Collection);
        Assert.Single(MonoBehaviourCollector<Probe, StrictItem>.Collection);
        Assert.Empty(MonoBehaviourCollector<SubProbe, StrictItem>.Collection);
        Assert.Same(probe, Assert.Single(MonoBehaviourCollector<SubProbe, BothItem>.Collection).Item);
        Assert.Single(MonoBehaviourCollector<Probe, BothItem>.Collection);

        // Destroy only queues the object, so the lists empty only after RunFrame carries out the
        // destroy.
        Object.Destroy(probe.gameObject);
        StandIn.RunFrame();
        Assert.Empty(MonoBehaviourCollector<SubProbe, LooseItem>.Collection);
        Assert.Empty(MonoBehaviourCollector<Probe, StrictItem>.Collection);
        Assert.Empty(MonoBehaviourCollector<SubProbe, BothItem>.Collection);
        Assert.Empty(MonoBehaviourCollector<Probe, BothItem>.Collection);
    }

    [Fact]
    public void CharacterCollectorListsUnderTheSubclassAndNpc()
    {
        var walker = Level.Character<Walker>("Walker");
        // Adding through the NPC collector is expected to list the walker under its own subclass
        // as well.
        CharacterCollector<NPC>.Add(walker);

        Assert.Same(walker, Assert.Single(CharacterCollector<Walker>.Collection).Item);
        Assert.Contains(CharacterCollector<NPC>.Collection, x => x.Item == walker);
    }

    /// <summary>
    /// This nested Walker is a different type from any other Walker, so its collector list starts
    /// empty.
    /// </summary>
    public class Walker : NPC { }
}
