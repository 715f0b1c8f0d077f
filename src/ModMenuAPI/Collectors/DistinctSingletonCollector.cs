using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0067

namespace ModMenuAPI.Collectors;

/// <summary>
/// Static state exists per closed generic type, so each TItem and comparer pair has its own list
/// and events.
/// </summary>
public class DistinctSingletonCollector<TItem, TEqualityComparer> where TEqualityComparer : IEqualityComparer<TItem>, new()
{
    private static readonly List<TItem> _collection = new List<TItem>();
    private static readonly TEqualityComparer _equalityComparer = new TEqualityComparer();
        
    public static IReadOnlyList<TItem> Collection => _collection.AsReadOnly();
    public static event Action<TItem> ItemAdded;
    public static event Action<TItem> ItemRemoved;
        
    public static void Add(TItem item)
    {
        // Equality is decided by the comparer. An equal item is ignored and raises no ItemAdded.
        if (_collection.Contains(item, _equalityComparer))
            return;
            
        _collection.Add(item);
        ItemAdded?.Invoke(item);
    }
        
    public static void Remove(TItem item)
    {
        if (!_collection.Contains(item, _equalityComparer))
            return;
            
        _collection.Remove(_collection.First(x => _equalityComparer.Equals(x, item)));
        ItemRemoved?.Invoke(item);
    }

    public static void Clear()
    {
        // Clearing raises no ItemRemoved for the dropped items.
        _collection.Clear();
    }
}
