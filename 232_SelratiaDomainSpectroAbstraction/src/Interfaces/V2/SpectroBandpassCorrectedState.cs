/*
 * Bandpass correction state. Unknown is zero, so a default value reads as Unknown.
 */
namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

public enum SpectroBandpassCorrectedState
{
    Unknown = 0,
    NotCorrected = 1,
    Corrected = 2,
}
