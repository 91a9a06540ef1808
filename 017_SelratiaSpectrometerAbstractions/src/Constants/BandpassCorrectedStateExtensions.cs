/*
 * Guesses whether an instrument type's spectra are bandpass corrected: a null, unknown or wildcard
 * type gives Unknown, one named type is always Corrected, and the supplier decides for the rest.
 */
namespace Selratia.Spectrometer.Abstractions.Constants;

public static class BandpassCorrectedStateExtensions
{
    public static BandpassCorrectedState GuessBandpassCorrectedState(this InstrumentType instrumentType)
    {
        if (instrumentType == null || instrumentType == InstrumentType.UNKNOWN || instrumentType == InstrumentType.Wildcard)
            return BandpassCorrectedState.Unknown;

        if (instrumentType == InstrumentType.SELVERA_45IR)
            return BandpassCorrectedState.Corrected;

        // Only the supplier matched here gives NotCorrected; any other supplier, including null,
        // gives Corrected.
        return instrumentType.InstrumentSupplier == "Selvera International"
            ? BandpassCorrectedState.NotCorrected
            : BandpassCorrectedState.Corrected;
    }
}
