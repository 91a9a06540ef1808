/*
 * Bandpass correction state; Unknown is 0, so an unset value reads as Unknown.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum HubBandpassCorrectedDtoState
{
    Unknown= 0,
    NotCorrected = 1,
    Corrected = 2
}
