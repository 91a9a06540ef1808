/*
 * Converts cutoff values with explicit switch tables. Map returns the hub cutoff enum for a given
 * cutoff enum value, and MapToFilterTypeCombined returns the spectrometer FilterTypeCombined
 * constant for a hub cutoff. Both methods throw InvalidEnumArgumentException for any value outside
 * their seven arms, such as an integer cast to the enum that matches no member.
 */
using System.ComponentModel;
using Selratia.Spectrometer.Abstractions.Constants;
using HubCutoffDtoEnum = Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum;
using UtilCutoffDtoEnum = Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum;

namespace Selratia.Services.Concerns.DaltelixHub;

public static class CutoffMapper
{
    public static HubCutoffDtoEnum Map(UtilCutoffDtoEnum cutoff)
    {
        // Each arm maps to the member of the same name. A newly added cutoff member needs an arm
        // here, or it falls to the discard arm and throws at runtime.
        return cutoff switch
        {
            UtilCutoffDtoEnum.M0 => HubCutoffDtoEnum.M0,
            UtilCutoffDtoEnum.M1 => HubCutoffDtoEnum.M1,
            UtilCutoffDtoEnum.M2 => HubCutoffDtoEnum.M2,
            UtilCutoffDtoEnum.M3 => HubCutoffDtoEnum.M3,
            UtilCutoffDtoEnum.M2_400 => HubCutoffDtoEnum.M2_400,
            UtilCutoffDtoEnum.M2_420 => HubCutoffDtoEnum.M2_420,
            UtilCutoffDtoEnum.M2_460 => HubCutoffDtoEnum.M2_460,
            _ => throw new InvalidEnumArgumentException(
                $"Could not map value of {cutoff} to Colibri.ColorHub.Abstractions.Enums.CutoffDtoEnum"),
        };
    }
    
    public static FilterTypeCombined MapToFilterTypeCombined(HubCutoffDtoEnum cutoff)
    {
        return cutoff switch
        {
            HubCutoffDtoEnum.M0 => FilterTypeCombined.M0,
            HubCutoffDtoEnum.M1 => FilterTypeCombined.M1,
            HubCutoffDtoEnum.M2 => FilterTypeCombined.M2,
            HubCutoffDtoEnum.M3 => FilterTypeCombined.M3,
            HubCutoffDtoEnum.M2_400 => FilterTypeCombined.M2_400,
            HubCutoffDtoEnum.M2_420 => FilterTypeCombined.M2_420,
            HubCutoffDtoEnum.M2_460 => FilterTypeCombined.M2_460,
            _ => throw new InvalidEnumArgumentException($"Could not map value of {cutoff}"),
        };
    }
}
