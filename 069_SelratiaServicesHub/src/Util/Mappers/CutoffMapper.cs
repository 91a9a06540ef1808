/*
 * Maps a measurement filter type and its cutoff to the hub cutoff enum. Only the M2 filter looks
 * at the cutoff, and a null or unrecognised filter falls back to M0.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.Hub.Util.Mappers;

public static class CutoffMapper
{
    public static CutoffDtoEnum Map(FilterType filterType, FilterCutoffType filterCutoffType)
    {
        // ColorMapper passes null here when the condition has no combined filter, and that case
        // maps to M0.
        if (filterType is null)
        {
            return CutoffDtoEnum.M0;
        }

        if (filterType == FilterType.M0)
        {
            return CutoffDtoEnum.M0;
        }

        if (filterType == FilterType.M1)
        {
            return CutoffDtoEnum.M1;
        }

        if (filterType == FilterType.M2)
        {
            if (filterCutoffType == FilterCutoffType.Cutoff400)
            {
                return CutoffDtoEnum.M2_400;
            }

            if (filterCutoffType == FilterCutoffType.Cutoff420)
            {
                return CutoffDtoEnum.M2_420;
            }

            if (filterCutoffType == FilterCutoffType.Cutoff460)
            {
                return CutoffDtoEnum.M2_460;
            }

            // An M2 filter with any other cutoff value maps to plain M2.
            return CutoffDtoEnum.M2;
        }

        if (filterType == FilterType.M3)
        {
            return CutoffDtoEnum.M3;
        }

        return CutoffDtoEnum.M0;
    }
}
