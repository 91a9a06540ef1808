/*
 * Contract for two spectrum comparisons: a metamerism index between target and sample spectra
 * under two illuminant/observers, and one spectrum's colour shift between reference and test
 * light.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IColorimetryEngine
{
    double IndexOfMetamerism(SpectrumDto targetOverwhiteSpectrum,
        SpectrumDto sampleOverwhiteSpectrum,
        IlluminantObserver illuminantObserver,
        IlluminantObserver illuminantForMetamerism);

    DeltaELabCHResultDto ColorInconstancy(
        SpectrumDto spectrum,
        IlluminantObserver lightRef,
        IlluminantObserver lightTest
    );
}
