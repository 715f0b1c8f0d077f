using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

#pragma warning disable CS0067

namespace ModMenuAPI.Collectors;

/// <summary>
/// One static list per TItem and TCollectorItem pair. Items add themselves through InternalAdd when
/// created and remove themselves through InternalRemove in OnDestroy.
/// </summary>
public class MonoBehaviourCollector<TItem, TCollectorItem> where TItem : MonoBehaviour where TCollectorItem : MonoBehaviourCollectorItem
{
    private static readonly List<TCollectorItem> _collection = new List<TCollectorItem>();
        
    public static IReadOnlyList<TCollectorItem> Collection => _collection.AsReadOnly();
    public static event Action<TCollectorItem> ItemAdded;
    public static event Action<TCollectorItem> ItemRemoved;

    public static void Add(TItem item)
    {
        // A game object holds at most one TCollectorItem, so a repeated Add for the same object
        // does nothing.
        if (item.gameObject.GetComponent<TCollectorItem>())
            return;

        // Create must run right after AddComponent. It sets Item and registers the component in
        // its collectors.
        item.gameObject.AddComponent<TCollectorItem>().Create(item);
    }

    /// <summary>
    /// Called by reflection from MonoBehaviourCollectorItem.CreateInternals, which finds it by
    /// name.
    /// </summary>
    internal static void InternalAdd(TCollectorItem item)
    {
        _collection.Add(item);
        ItemAdded?.Invoke(item);
    }

    internal static void InternalRemove(TCollectorItem item)
    {
        _collection.Remove(item);
        ItemRemoved?.Invoke(item);
    }
}

/// <summary>
/// Registers under the item's runtime type. An instance of a subclass lands in that subclass's
/// collector, not in the one for TItem.
/// </summary>
public class LooseMonoBehaviourCollectorItem<TItem> : MonoBehaviourCollectorItem where TItem : MonoBehaviour
{
    public TItem Item { get; protected set; }

    internal MethodInfo _internalRemove;

    internal override void Create(object item)
    {
        Item = (TItem) item;
        CreateInternals(item.GetType(), out var internalAdd, out _internalRemove);
        internalAdd.Invoke(null, new object[] {this});
    }

    private void OnDestroy()
    {
        // Removes from the same collector chosen in Create. Create must have run before the
        // component is destroyed.
        _internalRemove.Invoke(null, new object[] {this});
    }
}

/// <summary>
/// Registers under TItem whatever the runtime type of the item is.
/// </summary>
public class StrictMonoBehaviourCollectorItem<TItem> : LooseMonoBehaviourCollectorItem<TItem> where TItem : MonoBehaviour
{
    internal override void Create(object item)
    {
        Item = (TItem) item;
        CreateInternals(typeof(TItem), out var internalAdd, out _internalRemove);
        internalAdd.Invoke(null, new object[] {this});
    }
}

/// <summary>
/// Registers in both the runtime-type and the TItem collector. When the runtime type is exactly
/// TItem, both target one list, so the item is held twice and removed twice.
/// </summary>
public class LooseStrictMonoBehaviourCollectorItem<TItem> : MonoBehaviourCollectorItem where TItem : MonoBehaviour
{
    public TItem Item { get; protected set; }

    private MethodInfo _internalRemoveLoose;
    private MethodInfo _internalRemoveStrict;

    internal override void Create(object item)
    {
        Item = (TItem) item;
        CreateInternals(item.GetType(), out var internalAdd, out _internalRemoveLoose);
        internalAdd.Invoke(null, new object[] {this});
        CreateInternals(typeof(TItem), out internalAdd, out _internalRemoveStrict);
        internalAdd.Invoke(null, new object[] {this});
    }

    private void OnDestroy()
    {
        _internalRemoveLoose.Invoke(null, new object[] {this});
        _internalRemoveStrict.Invoke(null, new object[] {this});
    }
}

public abstract class MonoBehaviourCollectorItem : MonoBehaviour
{
    internal abstract void Create(object item);
        
    internal void CreateInternals(Type collectorGeneric, out MethodInfo internalAdd, out MethodInfo internalRemove)
    {
        // GetType() is the concrete item type. The constraints of MonoBehaviourCollector must hold
        // for both arguments, or MakeGenericType throws ArgumentException.
        var monoCollectorType = typeof(MonoBehaviourCollector<,>).MakeGenericType(collectorGeneric, GetType());

        // Looked up by name, so renaming InternalAdd or InternalRemove fails only at runtime.
        internalAdd = monoCollectorType.GetMethod("InternalAdd", AccessTools.all);
        internalRemove = monoCollectorType.GetMethod("InternalRemove", AccessTools.all);
        if (internalAdd == null || internalRemove == null)
            throw new MissingMethodException("Could not find required internal method.");
    }
}
