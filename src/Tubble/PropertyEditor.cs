/*
 * Holds a menu value that is written only through SetValueWithoutNotify.
 */
using Tubble.Interfaces;

namespace Tubble;

public class PropertyEditor : IEditor
{
    public object Value { get; private set; }

    public void SetValueWithoutNotify(object value)
    {
        Value = value;
    }
}
