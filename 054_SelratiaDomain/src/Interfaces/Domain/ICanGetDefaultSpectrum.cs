/*
 * Supplies a default spectrum as raw values together with its bandpass-corrected state.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Domain;

public interface ICanGetDefaultSpectrum
{
    double[] DefaultSpectrum();

    BandpassCorrectedState GetBandpassCorrectedState();
}
