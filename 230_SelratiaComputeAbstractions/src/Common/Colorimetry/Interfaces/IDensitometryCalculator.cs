/*
 * Declares density and dot-gain calculations on spectra, most taking a substrate spectrum, a
 * sample spectrum and a relativeMode flag. DotGain and DensityLambdaMax return tuples, so the
 * caller gets the filter or the wavelength together with its value.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDensitometryCalculator
{
    (double dotGain, DensitometryFilterEnum filter) DotGain(
        SpectrumDto substrate,
        SpectrumDto fulltoneStandard,
        SpectrumDto fulltoneSample,
        SpectrumDto sample,
        IlluminantObserver illuminantObserverEnum,
        double breakdownLevelPercent,
        DensitometryFilterStandardEnum filterStandard,
        bool relativeMode);

    (int lambdaWl, double lambdaWlDensity) DensityLambdaMax(SpectrumDto substrate, SpectrumDto sample, bool relativeMode);

    double DensityLambda(SpectrumDto substrate, SpectrumDto sample, int lambda, bool relativeMode);

    /// <summary>
    /// The argument order is reversed here: the sample spectrum comes first and the substrate
    /// second, unlike every other method in this interface.
    /// </summary>
    double[] GetDensitySpectrum(SpectrumDto sampleSpectrum, SpectrumDto substrateSpectrum);

    double Density(SpectrumDto substrate, SpectrumDto sample, DensitometryFilterStandardEnum filterStandardEnum,
        DensitometryFilterEnum filterEnum, bool relativeMode);

    DensitometryFilterEnum CmykRegion(SpectrumDto spectrum, IlluminantObserver illuminantObserver);

    DensitometryFilterEnum CmykRegion(SpectrumDto spectrum);
}
