using System;
using System.Collections.Generic;

#pragma warning disable CS0067

namespace ModMenuAPI.Collectors;

public class SingletonCollector<TItem>
{
    private static readonly List<TItem> _collection = new List<TItem>();
        
    public static IReadOnlyList<TItem> Collection => _collection.AsReadOnly();
    public static event Action<TItem> ItemAdded;
    public static event Action<TItem> ItemRemoved;
        
    public static void Add(TItem item)
    {
        if (_collection.Contains(item))
            return;
            
        _collection.Add(item);
        ItemAdded?.Invoke(item);
    }
        
    public static void Remove(TItem item)
    {
        if (!_collection.Contains(item))
            return;
            
        _collection.Remove(item);
        ItemRemoved?.Invoke(item);
    }

    public static void Clear()
    {
        _collection.Clear();
    }
}
