/*
 * Wraps a nullable lower inner bound, rejecting NaN through NonNaNDouble.
 */
namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class LowerInner : NonNaNDouble
{
    public LowerInner(double? d) : base(d)
    {
    }
}
