using System;

namespace ModMenuAPI.Attributes;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field)]
public class LabelAttribute<TResourceType> : LabelAttribute
{
    public LabelAttribute(string resourceName) : base(typeof(TResourceType), resourceName) { }
}

/// <summary>
/// Unlike the other menu attributes, this one may also be placed on fields.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field)]
public class LabelAttribute : Attribute
{
    public string Text { get; }
    
    public LabelAttribute(string text)
    {
        Text = text;
    }
    
    /// <summary>
    /// The resource is looked up each time the attribute is instantiated.
    /// </summary>
    public LabelAttribute(Type resourceType, string resourceName)
    {
        Text = FaDe.Common.ResourceHelper.GetString(resourceType, resourceName);
    }
    
    /// <summary>
    /// Wraps plain text with no resource lookup.
    /// </summary>
    public static implicit operator LabelAttribute(string value)
    {
        return new LabelAttribute(value);
    }
}
