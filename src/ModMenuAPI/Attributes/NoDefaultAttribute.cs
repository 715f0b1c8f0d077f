using System;

namespace ModMenuAPI.Attributes;

/// <summary>
/// Marker with no data, valid on properties only.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class NoDefaultAttribute : Attribute { }
