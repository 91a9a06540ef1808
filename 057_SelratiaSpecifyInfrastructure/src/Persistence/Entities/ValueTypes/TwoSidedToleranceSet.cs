/*
 * Holds the four limits of a tolerance band: upper outer, upper inner, lower inner and lower
 * outer. Each wraps an optional double, and all four are set once in the constructor and read-only
 * afterwards.
 */
using Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class TwoSidedToleranceSet
{
    public TwoSidedToleranceSet(UpperOuter upperOuter, UpperInner upperInner, LowerInner lowerInner, LowerOuter lowerOuter)
    {
        UpperOuter = upperOuter;
        UpperInner = upperInner;
        LowerInner = lowerInner;
        LowerOuter = lowerOuter;
    }
    public UpperOuter UpperOuter { get; }
    public UpperInner UpperInner { get; }
    public LowerInner LowerInner { get; }
    public LowerOuter LowerOuter { get; }
}
