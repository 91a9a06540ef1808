/*
 * Density and dot gain where the caller picks the filter directly and passes no filter standard.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDinDensitometryCalculator
{
    /// <summary>
    /// In DotGain below, relativeMode comes before filterEnum, the reverse of this method, so
    /// positional arguments must be checked when switching between the two.
    /// </summary>
    double Density(SpectrumDto substrate, SpectrumDto sample, DensitometryFilterEnum filterEnum, bool relativeMode);

    (double dotGain, DensitometryFilterEnum filter) DotGain(SpectrumDto substrate, SpectrumDto fulltoneStandard,
        SpectrumDto fulltoneSample, SpectrumDto sample, IlluminantObserver illuminantObserverEnum,
        double breakdownLevelPercent, bool relativeMode, DensitometryFilterEnum filterEnum);
}
