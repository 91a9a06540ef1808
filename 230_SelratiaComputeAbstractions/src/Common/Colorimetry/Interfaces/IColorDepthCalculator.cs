/*
 * Contract for colour-depth work: CorrFati yields a double from white and sample spectra at a
 * chosen depth level, and GuessOptimalColorDepth picks a depth from a standard spectrum.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IColorDepthCalculator
{
    double CorrFati
    (
        IlluminantObserver illObs,
        SpectrumDto whiteSpectrum,
        SpectrumDto sampleSpectrum,
        ColorDepthEnum fatiLevel,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition
    );

    /// <summary>
    /// Same inputs as the overload above, also returning the adjusted spectrum as an out value.
    /// </summary>
    double CorrFati
    (
        IlluminantObserver illObs,
        SpectrumDto whiteSpectrum,
        SpectrumDto sampleSpectrum,
        ColorDepthEnum fatiLevel,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
        out SpectrumDto adjusted
    );

    ColorDepthEnum GuessOptimalColorDepth(IlluminantObserver illObs, SpectrumDto stdSpectrum,
        ColorDepthEnum colorDepth);
}
