/*
 * Groups four lists of breakdown limits, one per delta type, and answers lookups by breakdown
 * level. Each list is created on first access, so its getter never returns null. The four typed
 * getters all pass through GetLimitInternal. GetBreakdownLimits and HasFilledLimitBlob select a
 * list by DELTA_TYPE, and GetDefinedDeltaTypes uses HasFilledLimitBlob to report which lists hold
 * rows.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public class LimitBlob : ModelBase
{
    /// <summary>
    /// Calling this constructor produces an obsolete warning naming ILimitBlobFactory. It sets
    /// nothing itself, since every list is built lazily by its getter.
    /// </summary>
    [Obsolete("Please use ILimitBlobFactory!")]
    public LimitBlob()
    {
    }

    private ManualTrackingCollection<DotGainBreakdownLimit> dotGainBreakdownLimits;
    [ModelProperty(PropertyAlias = "DGBL")]
    public ManualTrackingCollection<DotGainBreakdownLimit> DotGainBreakdownLimits
    {
        get { return dotGainBreakdownLimits ??= new ManualTrackingCollection<DotGainBreakdownLimit>(); }
    }

    public DotGainBreakdownLimit GetDotGainBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, DotGainBreakdownLimits);
    }

    private ManualTrackingCollection<SpotColorToneValueIncreaseBreakdownLimit> spotColorToneValueIncreaseBreakdownLimits;
    [ModelProperty(PropertyAlias = "ScBrLi")]
    public ManualTrackingCollection<SpotColorToneValueIncreaseBreakdownLimit> SpotColorToneValueIncreaseBreakdownLimits
    {
        get { return spotColorToneValueIncreaseBreakdownLimits ??= new ManualTrackingCollection<SpotColorToneValueIncreaseBreakdownLimit>(); }
    }

    public SpotColorToneValueIncreaseBreakdownLimit GetSctviBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, SpotColorToneValueIncreaseBreakdownLimits);
    }

    private ManualTrackingCollection<ToneSpreadBreakdownLimit> spreadBreakdownLimits;
    [ModelProperty(PropertyAlias = "SpBrLi")]
    public ManualTrackingCollection<ToneSpreadBreakdownLimit> ToneSpreadBreakdownLimits
    {
        get { return spreadBreakdownLimits ??= new ManualTrackingCollection<ToneSpreadBreakdownLimit>(); }
    }

    public ToneSpreadBreakdownLimit GetSpreadBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, ToneSpreadBreakdownLimits);
    }

    private ManualTrackingCollection<DeltaSpotColorToneValueBreakdownLimit> deltaSpotColorToneValueBreakdownLimits;
    [ModelProperty(PropertyAlias = "DSBrLi")]
    public ManualTrackingCollection<DeltaSpotColorToneValueBreakdownLimit> DeltaSpotColorToneValueBreakdownLimits
    {
        get { return deltaSpotColorToneValueBreakdownLimits ??= new ManualTrackingCollection<DeltaSpotColorToneValueBreakdownLimit>(); }
    }

    public DeltaSpotColorToneValueBreakdownLimit GetDeltaSctvBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, DeltaSpotColorToneValueBreakdownLimits);
    }

    /// <summary>
    /// Walks the list in reverse and expects that reversed order to ascend by Breakdownlevel, so
    /// rows are stored from highest to lowest level. Example with stored levels 80, 50, 20, visited
    /// as 20, 50, 80: a request for 35 passes 20, then hits 50 and interpolates between them. A
    /// request for 10 returns the 20 row, a request for 90 returns the 80 row, and an empty list
    /// returns null.
    /// </summary>
    private static T GetLimitInternal<T>(double breakdownLevel, IReadOnlyCollection<T> customBreakdownLimits)
        where T : class, ICustomBreakdownLimit, new()
    {
        T previousLimit = null;
        foreach (var limit in customBreakdownLimits.Reverse())
        {
            // A near-match returns the stored object itself, not a copy, so changing it changes
            // the list.
            if (Math.Abs(limit.Breakdownlevel - breakdownLevel) < 0.0000001)
            {
                return limit;
            }
            else if (limit.Breakdownlevel > breakdownLevel)
            {
                // No lower row was seen, so the request lies below the first visited row and that
                // row is used unchanged.
                if (previousLimit == null)
                {
                    return limit;
                }
                // With rows 20 (Lower 1.0) and 50 (Lower 4.0) at level 35, this gives 1.0 + 15 × 3
                // / 30 = 2.5. The result is a new object that is not added to any list.
                double lower = Interpolate(breakdownLevel, previousLimit.Breakdownlevel, limit.Breakdownlevel, previousLimit.Lower, limit.Lower);
                double lowerInner = Interpolate(breakdownLevel, previousLimit.Breakdownlevel, limit.Breakdownlevel, previousLimit.LowerInner, limit.LowerInner);
                double upper = Interpolate(breakdownLevel, previousLimit.Breakdownlevel, limit.Breakdownlevel, previousLimit.Upper, limit.Upper);
                double upperInner = Interpolate(breakdownLevel, previousLimit.Breakdownlevel, limit.Breakdownlevel, previousLimit.UpperInner, limit.UpperInner);
                return new T
                {
                    Breakdownlevel = breakdownLevel,
                    Lower = lower,
                    LowerInner = lowerInner,
                    UpperInner = upperInner,
                    Upper = upper,
                };
            }

            previousLimit = limit;
        }
        return previousLimit;
    }

    /// <summary>
    /// The divisor is never zero here: previousLimit was not above the request and limit is, so x1
    /// is always greater than x0.
    /// </summary>
    private static double Interpolate(double x, double x0, double x1, double y0, double y1)
    {
        return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
    }


    /// <summary>
    /// Any DELTA_TYPE other than the four handled ones throws InvalidOperationException.
    /// </summary>
    public IReadOnlyCollection<ICustomBreakdownLimit> GetBreakdownLimits(DELTA_TYPE deltaType)
    {
        return deltaType switch
        {
            DELTA_TYPE.DotGain => DotGainBreakdownLimits.IgnoringCast<ICustomBreakdownLimit>(),
            DELTA_TYPE.SpotColorToneValueIncrease => SpotColorToneValueIncreaseBreakdownLimits.IgnoringCast<ICustomBreakdownLimit>(),
            DELTA_TYPE.ToneSpread => ToneSpreadBreakdownLimits.IgnoringCast<ICustomBreakdownLimit>(),
            DELTA_TYPE.DeltaSpotColorToneValue => DeltaSpotColorToneValueBreakdownLimits.IgnoringCast<ICustomBreakdownLimit>(),
            _ => throw new InvalidOperationException($"Invalid state of delta type for breakdown: '{deltaType}'."),
        };
    }

    /// <summary>
    /// Keeps the order of LimitDeltaTypeForBreakdownLevels. That list may hold only the four types
    /// HasFilledLimitBlob handles, or this method throws.
    /// </summary>
    public IReadOnlyList<DELTA_TYPE> GetDefinedDeltaTypes()
    {
        var deltaTypes = new List<DELTA_TYPE>();
        foreach (var deltaType in Constants.DeltaAttributeType.LimitDeltaTypeForBreakdownLevels)
        {
            if (HasFilledLimitBlob(deltaType))
            {
                deltaTypes.Add(deltaType);
            }
        }

        return deltaTypes;
    }

    /// <summary>
    /// A list counts as filled once it has at least one row, whatever the row values.
    /// </summary>
    public bool HasFilledLimitBlob(DELTA_TYPE deltaType) => deltaType switch
    {
        DELTA_TYPE.DotGain => DotGainBreakdownLimits.Count > 0,
        DELTA_TYPE.SpotColorToneValueIncrease => SpotColorToneValueIncreaseBreakdownLimits.Count > 0,
        DELTA_TYPE.ToneSpread => ToneSpreadBreakdownLimits.Count > 0,
        DELTA_TYPE.DeltaSpotColorToneValue => DeltaSpotColorToneValueBreakdownLimits.Count > 0,
        _ => throw new InvalidOperationException($"Invalid state with limit type: '{deltaType}'."),
    };
}
