/*
 * Holds the upper outer, upper inner, lower inner and lower outer bounds. All four are set once in
 * the constructor and have no setters.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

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
