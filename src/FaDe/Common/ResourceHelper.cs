using System;
using System.Reflection;

namespace FaDe.Common;

public static class ResourceHelper
{
    /// <summary>
    /// Reads the static string property that a generated resource class holds for the name, public
    /// or not.
    /// </summary>
    public static string GetString(Type resourceType, string resourceName)
    {
        return (string) resourceType.GetProperty(resourceName,
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }
}
