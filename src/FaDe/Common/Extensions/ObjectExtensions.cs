/*
 * Tells whether a value equals its type's default by using the default equality comparer, such as
 * null or 0.
 */
using System.Collections.Generic;

namespace FaDe.Common.Extensions;

public static class ObjectExtensions
{
    public static bool IsDefault<T>(this T value)
    {
        return EqualityComparer<T>.Default.Equals(value, default);
    }
}
