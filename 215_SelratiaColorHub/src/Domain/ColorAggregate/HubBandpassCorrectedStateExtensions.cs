/*
 * Maps bandpass-correction states between the DTO, hub domain and compute enums. Each conversion
 * exists as a non-nullable and a nullable overload. The non-nullable one forwards to the nullable
 * one, so all mapping happens in a single switch per target. Null and Unknown both map to Unknown,
 * so a missing state is never an error. Any value outside the three named members throws
 * ArgumentOutOfRangeException.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Domain.ColorAggregate;

public static class HubBandpassCorrectedStateExtensions
{
    /// <summary>
    /// The cast to the nullable type is what selects the nullable overload; passing the plain value
    /// would pick this same method again and recurse without end. The same holds for
    /// ConvertToCompute and ConvertToDto.
    /// </summary>
    public static HubBandpassCorrectedState ConvertToDomain(this HubBandpassCorrectedDtoState bandpassCorrectedState) 
        => ConvertToDomain((HubBandpassCorrectedDtoState?)bandpassCorrectedState);
    public static HubBandpassCorrectedState ConvertToDomain(this HubBandpassCorrectedDtoState? bandpassCorrectedState)
    {
        // Example: an unset HubBandpassCorrectedDtoState? gives HubBandpassCorrectedState.Unknown,
        // while an integer cast to the enum that matches none of the named members reaches the
        // discard arm and throws.
        return bandpassCorrectedState switch
        {
            null or HubBandpassCorrectedDtoState.Unknown => HubBandpassCorrectedState.Unknown,
            HubBandpassCorrectedDtoState.NotCorrected => HubBandpassCorrectedState.NotCorrected,
            HubBandpassCorrectedDtoState.Corrected => HubBandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
    
    public static BandpassCorrectedState ConvertToCompute(this HubBandpassCorrectedState bandpassCorrectedState) 
        => ConvertToCompute((HubBandpassCorrectedState?)bandpassCorrectedState);
    public static BandpassCorrectedState ConvertToCompute(this HubBandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null or HubBandpassCorrectedState.Unknown => BandpassCorrectedState.Unknown,
            HubBandpassCorrectedState.NotCorrected => BandpassCorrectedState.NotCorrected,
            HubBandpassCorrectedState.Corrected => BandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
    
    public static HubBandpassCorrectedDtoState ConvertToDto(this HubBandpassCorrectedState bandpassCorrectedState)
        => ConvertToDto((HubBandpassCorrectedState?)bandpassCorrectedState);
    public static HubBandpassCorrectedDtoState ConvertToDto(this HubBandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null or HubBandpassCorrectedState.Unknown => HubBandpassCorrectedDtoState.Unknown,
            HubBandpassCorrectedState.NotCorrected => HubBandpassCorrectedDtoState.NotCorrected,
            HubBandpassCorrectedState.Corrected => HubBandpassCorrectedDtoState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
}
