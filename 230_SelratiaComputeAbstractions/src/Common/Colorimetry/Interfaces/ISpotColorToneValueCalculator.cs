/*
 * Computes a spot colour tone value from solid ink, substrate and tone spectra; the substrate sits
 * between the other two in the argument list.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface ISpotColorToneValueCalculator
{
    double Sctv(SpectrumDto spotInkSolidSpectrum, SpectrumDto substrateSpectrum, SpectrumDto spotInkToneSpectrum,
        IlluminantObserver illuminantObserver);
}
