/*
 * Declares three calculations. One computes a spot color tone value from solid ink, substrate and
 * tone spectra. Another builds a tone spectrum for a target value in a given format. The third
 * estimates ink film thickness from a reference value and a sample value.
 */
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISpotColorToneValueCalculator
{
    double Sctv(double[] spotInkSolidSpectrum, double[] substrateSpectrum, double[] spotInkToneSpectrum, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected);
    double[] GenerateToneSpectrum(double[] spotInkSolidSpectrum, double[] substrateSpectrum, double targetSctv, SpectrumFormat spectrumFormat, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected);
    double EstimateInkFilmThickness(double sctvReference, double sctvSample);
}
