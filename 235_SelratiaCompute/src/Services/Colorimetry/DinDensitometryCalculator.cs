/*
 * Computes densities with filter tables from LegacyDinDensityTables and derives tone value
 * increase. It shares DensityFromIntegration and TviFromDensity with DensitometryCalculator. For
 * dot gain the filter comes from the caller, not from colour classification.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry;

public class DinDensitometryCalculator : IDinDensitometryCalculator
{
    public double Density(SpectrumDto substrate, SpectrumDto sample, DensitometryFilterEnum filterEnum,
        bool relativeMode)
    {
        var densityFilter =
            LegacyDinDensityTables.SelectFilter(filterEnum);
        // In absolute mode the filter sum stands in for a spectrum that is 1 at every point.
        var filteredSubstrate =
            relativeMode ? IntegrateSpec(substrate, densityFilter) : densityFilter.Sum();
        var filteredSample = IntegrateSpec(sample, densityFilter);
        return DensitometryCalculator.DensityFromIntegration(filteredSubstrate, filteredSample);
    }

    private double IntegrateSpec(SpectrumDto sample, double[] filter)
    {
        // Weights pair with spectral points one to one, with no offset, so the filter must match
        // the spectrum length exactly; any mismatch throws.
        if (sample.SpectralData.Length != filter.Length)
        {
            throw new Exception("Invalid spectrum and filter size");
        }

        return sample.SpectralData.Select((v, i) => v * filter[i]).Sum();
    }

    public (double dotGain, DensitometryFilterEnum
        filter) DotGain(SpectrumDto substrate, SpectrumDto fulltoneStandard, SpectrumDto fulltoneSample,
            SpectrumDto sample, IlluminantObserver illuminantObserverEnum, double breakdownLevelPercent,
            bool relativeMode, DensitometryFilterEnum filterEnum)
    {
        var densityFulltone = Density(substrate, fulltoneSample, filterEnum, relativeMode);
        var densitySample = Density(substrate, sample, filterEnum, relativeMode);

        return (DensitometryCalculator.TviFromDensity(breakdownLevelPercent, densitySample, densityFulltone),
            filterEnum);
    }
}
