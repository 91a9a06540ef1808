/*
 * Wraps a nullable double that may be null but never NaN. The check runs once in the constructor,
 * and the readonly field keeps the value fixed. Conversions run explicitly from double? and
 * implicitly back to it.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

public class NonNaNDouble
{
    private readonly double? d;
    
    public NonNaNDouble(double? d)
    {
        // Null and infinities pass, while NaN throws ArgumentException.
        if (d is not null && double.IsNaN(d.Value))
        {
            throw new ArgumentException("NaN is not allowed");
        }

        this.d = d;
    }
    
    public double? GetValue() => d;

    /// <summary>
    /// A null value prints as the text null.
    /// </summary>
    public override string ToString() => d?.ToString() ?? "null";

    public static explicit operator NonNaNDouble(double? d) => new(d);
    public static implicit operator double?(NonNaNDouble nonNaNDouble) => nonNaNDouble.GetValue();
}
