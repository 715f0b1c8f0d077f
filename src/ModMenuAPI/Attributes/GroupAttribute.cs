using System;

namespace ModMenuAPI.Attributes;

/// <summary>
/// Generic shorthand storing typeof(TGroup) as Group.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class GroupAttribute<TGroup> : GroupAttribute
{
    public GroupAttribute() : base(typeof(TGroup)) { }
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class GroupAttribute: Attribute
{
    public Type Group { get; }
        
    public GroupAttribute(Type groupType)
    {
        Group = groupType;
    }
}
