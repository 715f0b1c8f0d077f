/*
 * Checks the menu attributes by reading them from properties of Decorated with reflection. That
 * read runs each attribute's constructor. ConditionEvent should compile the named static checker.
 * Label and Help should give the same text whether it comes from literals or from a resource
 * class's non-public static properties. A plain string should convert to a Label.
 */
using System;
using System.Reflection;
using ModMenuAPI.Attributes;
using ModMenuAPI.Events;
using Xunit;

namespace ModMenuAPI.Tests;

public class AttributeTests
{
    /// <summary>
    /// Shaped as a generated resource class: static string properties that are not public.
    /// </summary>
    internal class Strings
    {
        internal static string Label => "Speed";
        internal static string Title => "Speed help";
        internal static string Text => "How fast it runs.";
    }

    /// <summary>
    /// Unboxes to int, so the compiled checker is only ever called with ints here: 1 gives true and
    /// -1 gives false.
    /// </summary>
    private static bool IsPositive(object value) => (int) value > 0;

    private class Decorated
    {
        /// <summary>
        /// The non-generic form takes the event type as an argument, and the generic form below
        /// takes it as a type parameter. Both name the same checker.
        /// </summary>
        [ConditionEvent(true, typeof(IModMenuOpenEvent), typeof(AttributeTests), nameof(IsPositive))]
        public int Checked { get; set; }

        [ConditionEvent<IModMenuOpenEvent>(false, typeof(AttributeTests), nameof(IsPositive))]
        public int CheckedAgain { get; set; }

        /// <summary>
        /// Names a method that does not exist, so the failure appears when the attribute is read.
        /// The test expects that read to throw.
        /// </summary>
        [ConditionEvent(true, typeof(IModMenuOpenEvent), typeof(AttributeTests), "Missing")]
        public int Broken { get; set; }

        [Label("Speed"), Help("Speed help", "How fast it runs.")]
        public int Literal { get; set; }

        [Label(typeof(Strings), nameof(Strings.Label)), Help(typeof(Strings), nameof(Strings.Title), nameof(Strings.Text))]
        public int Resource { get; set; }

        [Label<Strings>(nameof(Strings.Label)), Help<Strings>(nameof(Strings.Title), nameof(Strings.Text))]
        public int GenericResource { get; set; }
    }

    private static T Read<T>(string property) where T : Attribute =>
        typeof(Decorated).GetProperty(property).GetCustomAttribute<T>();

    [Fact]
    public void ConditionEventCompilesTheCheckerOnce()
    {
        var condition = Read<ConditionEventAttribute>(nameof(Decorated.Checked));
        var again = Read<ConditionEventAttribute>(nameof(Decorated.CheckedAgain));

        Assert.True(condition.ConditionMethod(1));
        Assert.False(condition.ConditionMethod(-1));
        // The two attributes differ in form and flag but name the same method, so the test expects
        // one compiled delegate to be shared between them.
        Assert.Same(condition.ConditionMethod, again.ConditionMethod);
        Assert.Equal(typeof(IModMenuOpenEvent), again.EventType);
        Assert.ThrowsAny<Exception>(() => Read<ConditionEventAttribute>(nameof(Decorated.Broken)));
    }

    [Theory]
    [InlineData(nameof(Decorated.Literal))]
    [InlineData(nameof(Decorated.Resource))]
    [InlineData(nameof(Decorated.GenericResource))]
    public void LabelAndHelpGiveTheirText(string property)
    {
        Assert.Equal("Speed", Read<LabelAttribute>(property).Text);
        Assert.Equal("Speed help", Read<HelpAttribute>(property).Title);
        Assert.Equal("How fast it runs.", Read<HelpAttribute>(property).Text);
    }

    [Fact]
    public void StringConvertsToLabel()
    {
        // Uses the implicit conversion from string, which sets Text to the given string.
        LabelAttribute label = "Speed";
        Assert.Equal("Speed", label.Text);
    }
}
