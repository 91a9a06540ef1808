/*
 * Wraps a nullable double that cannot change after construction and throws ArgumentException there
 * if given NaN, so it holds a number or null; infinities pass. The explicit conversion runs the
 * same check, and ToString prints "null" when there is no value.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class NonNaNDouble
{
    private readonly double? d;

    public NonNaNDouble(double? d)
    {
        if (d != null && double.IsNaN(d.Value))
        {
            throw new ArgumentException("NaN is not allowed");
        }

        this.d = d;
    }

    public double? GetValue()
    {
        return d;
    }

    public override string ToString()
    {
        return d?.ToString() ?? "null";
    }

    public static explicit operator NonNaNDouble(double? d)
    {
        return new NonNaNDouble(d);
    }

    public static implicit operator double?(NonNaNDouble nonNaNDouble)
    {
        return nonNaNDouble.GetValue();
    }
}
