/*
 * Bandpass correction states; Unknown is zero, so an unset value reads Unknown.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public enum BandpassCorrectedDtoState
{
   Unknown,
   NotCorrected,
   Corrected,
}
