/*
 * Lower outer tolerance bound, a nullable double that rejects NaN through NonNaNDouble.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

public class LowerOuter : NonNaNDouble
{
    public LowerOuter(double? d) : base(d)
    {
    }
}
