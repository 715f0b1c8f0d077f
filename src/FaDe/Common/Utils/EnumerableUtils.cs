using System;
using System.Collections.Generic;

namespace FaDe.Common.Utils;

public static class EnumerableUtils
{
    /// <summary>
    /// The first item of each key, in order.
    /// </summary>
    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        var keys = new HashSet<TKey>();
        foreach (var item in source)
            if (keys.Add(keySelector(item)))
                yield return item;
    }
}
