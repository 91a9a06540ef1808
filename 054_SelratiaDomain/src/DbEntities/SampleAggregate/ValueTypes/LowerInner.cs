/*
 * Lower inner tolerance bound, a nullable double that rejects NaN through NonNaNDouble.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

public class LowerInner : NonNaNDouble
{
    public LowerInner(double? d) : base(d)
    {
    }
}
