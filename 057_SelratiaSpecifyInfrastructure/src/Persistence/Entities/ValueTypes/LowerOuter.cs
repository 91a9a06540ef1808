/*
 * Wraps a nullable lower outer bound, rejecting NaN through NonNaNDouble.
 */
namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class LowerOuter : NonNaNDouble
{
    public LowerOuter(double? d) : base(d)
    {
    }
}
