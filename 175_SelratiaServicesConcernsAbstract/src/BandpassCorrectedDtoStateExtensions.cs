/*
 * Translates the bandpass-correction state between the DTO enum and the spectrometer enum, member
 * by member. Both directions treat null as Unknown, so a null converted one way and back comes out
 * as Unknown, not null. Any value outside the three named members, such as a cast integer, throws
 * ArgumentOutOfRangeException.
 */
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.Services.Concerns.Abstractions.DTOs;

public static class BandpassCorrectedDtoStateExtensions
{
    /// <summary>
    /// Matching is by enum member, not by numeric value, so the two enums need not share numbering.
    /// </summary>
    public static BandpassCorrectedState ConvertToSpectrometer(this BandpassCorrectedDtoState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null => BandpassCorrectedState.Unknown,
            BandpassCorrectedDtoState.Unknown => BandpassCorrectedState.Unknown,
            BandpassCorrectedDtoState.NotCorrected => BandpassCorrectedState.NotCorrected,
            BandpassCorrectedDtoState.Corrected => BandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }

    /// <summary>
    /// Mirrors ConvertToSpectrometer; adding a member to either enum needs a case in both switches,
    /// or that value throws here.
    /// </summary>
    public static BandpassCorrectedDtoState ConvertToDto(this BandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null => BandpassCorrectedDtoState.Unknown,
            BandpassCorrectedState.Unknown => BandpassCorrectedDtoState.Unknown,
            BandpassCorrectedState.NotCorrected => BandpassCorrectedDtoState.NotCorrected,
            BandpassCorrectedState.Corrected => BandpassCorrectedDtoState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
}
