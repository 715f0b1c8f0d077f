using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Tubble.Interfaces;

namespace Tubble;

/// <summary>
/// The controls of one object: an editor for each public read-write property. They are kept per
/// object, so every collection of the same object shares them.
/// </summary>
public class ControlCollection
{
    private static readonly ConditionalWeakTable<object, Dictionary<string, IEditor>> _controlsByTarget =
        new ConditionalWeakTable<object, Dictionary<string, IEditor>>();

    private readonly Dictionary<string, IEditor> _controls;

    public ControlCollection(object target)
    {
        _controls = _controlsByTarget.GetValue(target, x => x.GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null)
            .ToDictionary(p => p.Name, _ => (IEditor) new PropertyEditor()));
    }

    public TControl GetControlByMemberName<TControl>(string memberName) where TControl : class
    {
        return _controls.TryGetValue(memberName, out var control) ? control as TControl : null;
    }
}
