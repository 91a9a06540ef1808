using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate;

/// <summary>
/// Creates tone value increase (dot gain) breakdown limits, empty or from a breakdown level and
/// four bounds.
/// </summary>
public class ToneValueIncreaseBreakdownLevelLimitFactory : IDotGainBreakdownLevelLimitFactory
{
    public ICustomBreakdownLimit CreateEmpty() => Create(0, 0, 0, 0, 0);

    public ICustomBreakdownLimit Create(double breakDownLevel, double lower, double lowerInner, double upperInner, double upper) => new DotGainBreakdownLimit()
    {
        Breakdownlevel = breakDownLevel,
        Lower = lower,
        LowerInner = lowerInner,
        UpperInner = upperInner,
        Upper = upper
    };
}
