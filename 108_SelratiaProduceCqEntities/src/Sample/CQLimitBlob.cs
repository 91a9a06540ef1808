/*
 * Keeps four separate lists of breakdown limits, one per delta type: dot gain, spot color tone
 * value increase, tone spread and delta spot color tone value. It looks up the limit for any
 * breakdown level by exact match, by clamping to the nearest end, or by linear interpolation.
 * Lists are filled only through the Add methods and read through read-only views, so loaders call
 * Add first and readers then use the per-type getters or GetBreakdownLimits. HasFilledLimitBlob
 * and GetBreakdownLimits throw InvalidOperationException for any delta type outside the four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQLimitBlob
{
    /// <summary>
    /// These lists grow only through the Add methods below; nothing here sorts or deduplicates
    /// them, so callers must add entries highest breakdown level first, the order in which the
    /// limit editor saves them and the domain LimitBlob holds them.
    /// </summary>
    private readonly List<CQBreakdownLimit> dotGainBreakdownLimits = [];
    private readonly List<CQBreakdownLimit> spotColorToneValueIncreaseBreakdownLimits = [];
    private readonly List<CQBreakdownLimit> spreadBreakdownLimits = [];
    private readonly List<CQBreakdownLimit> deltaSpotColorToneValueBreakdownLimits = [];

    /// <summary>
    /// A view over the live list, so entries added later show through it, but callers cannot change
    /// the list through it.
    /// </summary>
    public IReadOnlyCollection<CQBreakdownLimit> DotGainBreakdownLimits => dotGainBreakdownLimits.AsReadOnly();

    /// <summary>
    /// With no dot gain entries this yields null, so check HasFilledLimitBlob first.
    /// </summary>
    public CQBreakdownLimit GetDotGainBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, DotGainBreakdownLimits);
    }

    public IReadOnlyCollection<CQBreakdownLimit> SpotColorToneValueIncreaseBreakdownLimits => spotColorToneValueIncreaseBreakdownLimits.AsReadOnly();

    /// <summary>
    /// Same lookup as GetDotGainBreakdownLimit, over the spot color tone value increase list.
    /// </summary>
    public CQBreakdownLimit GetSctviBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, SpotColorToneValueIncreaseBreakdownLimits);
    }

    public IReadOnlyCollection<CQBreakdownLimit> ToneSpreadBreakdownLimits => spreadBreakdownLimits.AsReadOnly();

    /// <summary>
    /// Same lookup, over the tone spread list.
    /// </summary>
    public CQBreakdownLimit GetSpreadBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, ToneSpreadBreakdownLimits);
    }

    public IReadOnlyCollection<CQBreakdownLimit> DeltaSpotColorToneValueBreakdownLimits => deltaSpotColorToneValueBreakdownLimits.AsReadOnly();

    /// <summary>
    /// Same lookup, over the delta spot color tone value list.
    /// </summary>
    public CQBreakdownLimit GetDeltaSctvBreakdownLimit(double breakdownLevel)
    {
        return GetLimitInternal(breakdownLevel, DeltaSpotColorToneValueBreakdownLimits);
    }

    /// <summary>
    /// Walks the list last to first and keeps the previous entry as the lower bound, so with the
    /// list stored highest level first the walk visits ascending levels. A level below every
    /// stored one returns the lowest entry; a level above every stored one returns the highest.
    /// An empty list returns null.
    /// </summary>
    private static CQBreakdownLimit? GetLimitInternal(double breakdownLevel, IReadOnlyCollection<CQBreakdownLimit> customBreakdownLimits)
    {
        // perform linear interpolation based on given break breakdownLevel

        CQBreakdownLimit? lowerBoundLimit = null;

        // LINQ Reverse buffers the view and walks the copy; the stored list itself is never
        // reordered.
        foreach (var upperBoundLimit in customBreakdownLimits.Reverse())
        {
            // exact match of breakdownLevel
            if (Math.Abs(upperBoundLimit.Breakdownlevel - breakdownLevel) < 0.0000001)
            {
                // Levels within 1e-7 of the query count as equal, and the stored instance itself
                // is returned rather than a copy, so changing it changes the blob.
                return upperBoundLimit;
            }

            // critical range found
            if (upperBoundLimit.Breakdownlevel > breakdownLevel)
            {
                if (lowerBoundLimit == null)
                {
                    // The first entry visited already lies above the query, so the query is below
                    // every level and the lowest entry is returned as it is, with no
                    // extrapolation. For example, with entries at 50 and 100, a query of 30
                    // returns the level 50 entry.
                    return upperBoundLimit;
                }

                // interpolate linearly
                var interpolatedLower = Interpolate(breakdownLevel, lowerBoundLimit.Breakdownlevel, upperBoundLimit.Breakdownlevel, lowerBoundLimit.Lower, upperBoundLimit.Lower);
                var interpolatedLowerIner = Interpolate(breakdownLevel, lowerBoundLimit.Breakdownlevel, upperBoundLimit.Breakdownlevel, lowerBoundLimit.LowerInner, upperBoundLimit.LowerInner);
                var interpolatedUpper = Interpolate(breakdownLevel, lowerBoundLimit.Breakdownlevel, upperBoundLimit.Breakdownlevel, lowerBoundLimit.Upper, upperBoundLimit.Upper);
                var interpolatedUpperIner = Interpolate(breakdownLevel, lowerBoundLimit.Breakdownlevel, upperBoundLimit.Breakdownlevel, lowerBoundLimit.UpperInner, upperBoundLimit.UpperInner);
                // Builds a new limit at the queried level and leaves the stored entries untouched.
                // Example: entries stored as level 100 (Lower 10, Upper 20) then level 50 (Lower
                // 4, Upper 8), query 75. Lower becomes 4 + 25*6/50 = 7 and Upper becomes 8 +
                // 25*12/50 = 14, and the inner limits follow the same rule.
                return new CQBreakdownLimit { Breakdownlevel = breakdownLevel, Lower = interpolatedLower, LowerInner = interpolatedLowerIner, UpperInner = interpolatedUpperIner, Upper = interpolatedUpper };
            }

            // Only entries strictly below the query reach this point, so the lower bound's level
            // is always smaller than that of any entry later compared with it.
            lowerBoundLimit = upperBoundLimit;
        }

        return lowerBoundLimit;
    }

    private static double Interpolate(double x, double x0, double x1, double y0, double y1)
    {
        // A straight line through (x0, y0) and (x1, y1). When called from GetLimitInternal, x0 < x
        // < x1, so the divisor is positive and the result lies between y0 and y1.
        return y0 + (((x - x0) * (y1 - y0)) / (x1 - x0));
    }

    public IReadOnlyCollection<CQBreakdownLimit> GetBreakdownLimits(CQDELTA_TYPEEnum deltaType)
    {
        // Returns the same live views as the per-type properties, for callers that pick the type
        // at run time.
        return deltaType switch
        {
            CQDELTA_TYPEEnum.DotGain => DotGainBreakdownLimits,
            CQDELTA_TYPEEnum.SpotColorToneValueIncrease => SpotColorToneValueIncreaseBreakdownLimits,
            CQDELTA_TYPEEnum.ToneSpread => ToneSpreadBreakdownLimits,
            CQDELTA_TYPEEnum.DeltaSpotColorToneValue => DeltaSpotColorToneValueBreakdownLimits,
            _ => throw new InvalidOperationException($"Invalid state of delta type for breakdown: '{deltaType}'.")
        };
    }

    public IReadOnlyList<CQDELTA_TYPEEnum> GetDefinedDeltaTypes()
    {
        var definedDeltaTypes = new List<CQDELTA_TYPEEnum>();

        // Keeps the order of LimitDeltaTypeForBreakdownLevels and skips types that have no
        // entries, so an empty blob yields an empty list.
        foreach (var deltaType in CQDeltaTypeConstants.LimitDeltaTypeForBreakdownLevels)
        {
            if (HasFilledLimitBlob(deltaType))
            {
                definedDeltaTypes.Add(deltaType);
            }
        }

        return definedDeltaTypes;
    }

    /// <summary>
    /// True once any entries have been added for the type; Add calls with null or empty input leave
    /// it false.
    /// </summary>
    public bool HasFilledLimitBlob(CQDELTA_TYPEEnum deltaType)
    {
        if (CQDELTA_TYPEEnum.DotGain == deltaType)
        {
            return DotGainBreakdownLimits.Count > 0;
        }

        if (CQDELTA_TYPEEnum.SpotColorToneValueIncrease == deltaType)
        {
            return SpotColorToneValueIncreaseBreakdownLimits.Count > 0;
        }

        if (CQDELTA_TYPEEnum.ToneSpread == deltaType)
        {
            return ToneSpreadBreakdownLimits.Count > 0;
        }

        if (CQDELTA_TYPEEnum.DeltaSpotColorToneValue == deltaType)
        {
            return DeltaSpotColorToneValueBreakdownLimits.Count > 0;
        }

        throw new InvalidOperationException($"Invalid state with limit type: '{deltaType}'.");
    }

    public void AddDotGainBreakdownLimits(IEnumerable<CQBreakdownLimit>? breakdownLimits)
    {
        // Null or empty input does nothing. Otherwise entries are appended after those added
        // earlier, so a second call must continue the highest-first order. A lazy sequence is
        // enumerated twice, once by Any and once by the loop.
        if (breakdownLimits == null || !breakdownLimits.Any())
        {
            return;
        }

        foreach (var breakdownLimit in breakdownLimits)
        {
            dotGainBreakdownLimits.Add(breakdownLimit);
        }
    }

    public void AddSpotColorToneValueIncreaseBreakdownLimits(IEnumerable<CQBreakdownLimit>? breakdownLimits)
    {
        // Same rules as AddDotGainBreakdownLimits, for the spot color tone value increase list.
        if (breakdownLimits == null || !breakdownLimits.Any())
        {
            return;
        }

        foreach (var breakdownLimit in breakdownLimits)
        {
            spotColorToneValueIncreaseBreakdownLimits.Add(breakdownLimit);
        }
    }

    public void AddToneSpreadBreakdownLimits(IEnumerable<CQBreakdownLimit>? breakdownLimits)
    {
        // Same rules as AddDotGainBreakdownLimits, for the tone spread list.
        if (breakdownLimits == null || !breakdownLimits.Any())
        {
            return;
        }

        foreach (var breakdownLimit in breakdownLimits)
        {
            spreadBreakdownLimits.Add(breakdownLimit);
        }
    }

    public void AddDeltaSpotColorToneValueBreakdownLimits(IEnumerable<CQBreakdownLimit>? breakdownLimits)
    {
        // Same rules as AddDotGainBreakdownLimits, for the delta spot color tone value list.
        if (breakdownLimits == null || !breakdownLimits.Any())
        {
            return;
        }

        foreach (var breakdownLimit in breakdownLimits)
        {
            deltaSpotColorToneValueBreakdownLimits.Add(breakdownLimit);
        }
    }
}
