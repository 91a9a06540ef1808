/*
 * Creates spotcolor tone-value-increase breakdown limits from a breakdown level and four bounds,
 * or with every value set to zero.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate;

public class SpotColorToneValueIncreaseBreakdownLevelLimitFactory :
    ISpotColorToneValueIncreaseBreakdownLevelLimitFactory
{
    /// <summary>
    /// Every value in the empty limit is zero, built through Create so both paths yield the same
    /// entity type.
    /// </summary>
    public ICustomBreakdownLimit CreateEmpty()
    {
        var newBreakdownLevelLimit = Create(
            0,
            0,
            0,
            0,
            0
        );
        return newBreakdownLevelLimit;
    }

    /// <summary>
    /// The arguments are stored as given. The order of lower, inner and upper bounds is not
    /// checked.
    /// </summary>
    public ICustomBreakdownLimit Create(double breakDownLevel, double lower, double lowerInner, double upperInner,
        double upper)
    {
        var newBreakdownLevelLimit = new SpotColorToneValueIncreaseBreakdownLimit
        {
            Breakdownlevel = breakDownLevel,
            Lower = lower,
            LowerInner = lowerInner,
            UpperInner = upperInner,
            Upper = upper
        };
        return newBreakdownLevelLimit;
    }
}
