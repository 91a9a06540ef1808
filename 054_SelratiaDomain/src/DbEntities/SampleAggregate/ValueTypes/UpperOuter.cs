/*
 * Upper outer tolerance bound, a nullable double that rejects NaN through NonNaNDouble.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

public class UpperOuter : NonNaNDouble
{
    public UpperOuter(double? d) : base(d)
    {
    }
}
