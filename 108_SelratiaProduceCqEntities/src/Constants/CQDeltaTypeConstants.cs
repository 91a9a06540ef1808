/*
 * Holds the four delta types treated as breakdown-level limit delta types and checks membership by
 * a linear scan, returning false for any type not in the array.
 */
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.Cq.Entities.Constants;

public static class CQDeltaTypeConstants
{
    public static readonly CQDELTA_TYPEEnum[] LimitDeltaTypeForBreakdownLevels =
        [CQDELTA_TYPEEnum.DotGain, CQDELTA_TYPEEnum.SpotColorToneValueIncrease, CQDELTA_TYPEEnum.ToneSpread, CQDELTA_TYPEEnum.DeltaSpotColorToneValue];

    public static bool IsBreakdownLevelLimitDeltaType(CQDELTA_TYPEEnum deltaType)
    {
        foreach (var deltaTypeForBreakdownLevel in LimitDeltaTypeForBreakdownLevels)
        {
            if (deltaTypeForBreakdownLevel == deltaType)
                return true;
        }

        return false;
    }
}
