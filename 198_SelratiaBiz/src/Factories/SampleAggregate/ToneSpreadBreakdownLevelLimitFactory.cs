using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate;

/// <summary>
/// Creates tone spread breakdown limits, empty or from a breakdown level and four bounds.
/// </summary>
public class ToneSpreadBreakdownLevelLimitFactory : IToneSpreadBreakdownLevelLimitFactory
{
    public ICustomBreakdownLimit CreateEmpty() => Create(0, 0, 0, 0, 0);

    public ICustomBreakdownLimit Create(double breakDownLevel, double lower, double lowerInner, double upperInner, double upper) => new ToneSpreadBreakdownLimit()
    {
        Breakdownlevel = breakDownLevel,
        Lower = lower,
        LowerInner = lowerInner,
        UpperInner = upperInner,
        Upper = upper
    };
}
