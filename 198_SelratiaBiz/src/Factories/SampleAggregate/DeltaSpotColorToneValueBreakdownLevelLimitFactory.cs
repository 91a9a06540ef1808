/*
 * Builds DeltaSpotColorToneValueBreakdownLimit objects from a breakdown level and four bounds;
 * CreateEmpty gives one whose level and every bound are zero.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate;

public class DeltaSpotColorToneValueBreakdownLevelLimitFactory : IDeltaSpotColorToneValueBreakdownLevelLimitFactory
{
    public ICustomBreakdownLimit CreateEmpty() => Create(0,0,0,0,0);
    
    /// <summary>
    /// Values are stored as given, with no check on their order.
    /// </summary>
    public ICustomBreakdownLimit Create(double breakDownLevel, double lower, double lowerInner, double upperInner, double upper) => new DeltaSpotColorToneValueBreakdownLimit()
    {
        Breakdownlevel = breakDownLevel,
        Lower = lower,
        LowerInner = lowerInner,
        UpperInner = upperInner,
        Upper = upper
    };
}
