using System;
using System.Collections.Generic;
using System.Reflection;
using FaDe.Common.Utils;

namespace ModMenuAPI.Attributes;

/// <summary>
/// Generic shorthand that passes typeof(TEvent) as the event type.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class ConditionEventAttribute<TEvent> : ConditionEventAttribute
{
    public ConditionEventAttribute(bool initiallyActive, Type conditionCheckerType, string conditionCheckerMethod) :
        base(initiallyActive, typeof(TEvent), conditionCheckerType, conditionCheckerMethod)
    {
    }
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class ConditionEventAttribute : Attribute
{
    /// <summary>
    /// Shared by all instances and keyed by checker type and method name, so each checker is
    /// compiled once.
    /// </summary>
    private static readonly Dictionary<(Type, string), Func<object, bool>> _conditionMethods =
        new Dictionary<(Type, string), Func<object, bool>>();

    public bool InitiallyActive { get; }
    public Type EventType { get; }
    public Func<object, bool> ConditionMethod { get; }
        
    public ConditionEventAttribute(bool initiallyActive, Type eventType, Type conditionCheckerType, string conditionCheckerMethod)
    {
        InitiallyActive = initiallyActive;
        EventType = eventType;
        
        if (!_conditionMethods.TryGetValue((conditionCheckerType, conditionCheckerMethod), out var conditionMethod))
        {
            // The checker must be static, may be public or not, and must take exactly one object
            // parameter. Otherwise GetMethod returns null.
            conditionMethod = ExpressionUtils.CompileStaticMethod<Func<object, bool>>(conditionCheckerType.GetMethod(conditionCheckerMethod,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, new[] {typeof(object)}, null), new[] {typeof(object)}); 
            _conditionMethods.Add((conditionCheckerType, conditionCheckerMethod), conditionMethod);
        }
            
        ConditionMethod = conditionMethod;
    }
}
