using System;
using System.Collections.Generic;

#pragma warning disable CS0067

namespace ModMenuAPI.Collectors;

/// <summary>
/// Per-instance variant that compares items with default equality.
/// </summary>
public class InstanceCollector<TItem>
{
    private readonly List<TItem> _collection = new List<TItem>();
        
    public IReadOnlyList<TItem> Collection => _collection.AsReadOnly();
    public event Action<TItem> ItemAdded;
    public event Action<TItem> ItemRemoved;
        
    public void Add(TItem item)
    {
        // A duplicate add is a no-op and raises no event.
        if (_collection.Contains(item))
            return;
            
        _collection.Add(item);
        ItemAdded?.Invoke(item);
    }
        
    public void Remove(TItem item)
    {
        if (!_collection.Contains(item))
            return;
            
        _collection.Remove(item);
        ItemRemoved?.Invoke(item);
    }

    public void Clear()
    {
        // Clearing raises no ItemRemoved for the dropped items.
        _collection.Clear();
    }
}
