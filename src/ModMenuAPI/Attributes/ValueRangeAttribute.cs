using System;

namespace ModMenuAPI.Attributes;

/// <summary>
/// All overloads store doubles. A float widens exactly, so 0.1f is stored as 0.100000001490116.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class ValueRangeAttribute : Attribute
{
    public double Min { get; }
    public double Max { get; }

    public ValueRangeAttribute(int min, int max)
    {
        Min = min;
        Max = max;
    }

    public ValueRangeAttribute(float min, float max)
    {
        Min = min;
        Max = max;
    }

    public ValueRangeAttribute(double min, double max)
    {
        Min = min;
        Max = max;
    }
}
