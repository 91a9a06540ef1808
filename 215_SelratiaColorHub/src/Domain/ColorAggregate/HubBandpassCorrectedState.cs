/*
 * Bandpass correction state; the default zero value means Unknown.
 */
namespace Selratia.ColorHub.Domain.ColorAggregate;

public enum HubBandpassCorrectedState
{
    Unknown = 0,
    NotCorrected = 1,
    Corrected = 2
}
