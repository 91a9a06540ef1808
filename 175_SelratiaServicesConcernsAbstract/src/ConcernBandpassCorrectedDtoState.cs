/*
 * Has the same members in the same order as BandpassCorrectedDtoState, so a cast between the two
 * keeps the names.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public enum ConcernBandpassCorrectedDtoState
{
    Unknown,
    NotCorrected,
    Corrected,
}
