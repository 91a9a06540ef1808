/*
 * Upper inner tolerance bound, a nullable double that rejects NaN through NonNaNDouble.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

public class UpperInner : NonNaNDouble
{
    public UpperInner(double? d) : base(d)
    {
    }
}
