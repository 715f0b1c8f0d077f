using System;

namespace ModMenuAPI.Attributes;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class HelpAttribute<TResourceType> : HelpAttribute
{
    public HelpAttribute(string titleResourceName, string textResourceName) : base(typeof(TResourceType),
        titleResourceName, textResourceName) { }
}

/// <summary>
/// Title and text are given either literally or as resource names resolved against a resource type.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class HelpAttribute : Attribute
{
    public string Title { get; }
    public string Text { get; }
    
    public HelpAttribute(string title, string text)
    {
        Title = title;
        Text = text;
    }
    
    /// <summary>
    /// The lookup runs whenever the attribute is instantiated through reflection, not at compile
    /// time.
    /// </summary>
    public HelpAttribute(Type resourceType, string titleResourceName, string textResourceName)
    {
        Title = FaDe.Common.ResourceHelper.GetString(resourceType, titleResourceName);
        Text = FaDe.Common.ResourceHelper.GetString(resourceType, textResourceName);
    }
}
