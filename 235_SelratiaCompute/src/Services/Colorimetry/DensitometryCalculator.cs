/*
 * Converts 43-point spectra, read from 360 nm in 10 nm steps, into optical densities and back, and
 * sorts colours into C, M, Y or K regions. A density is log10 of reference over sample, where the
 * reference is the substrate in relative mode and 1 otherwise. Filtered densities first weight
 * both spectra with a DensityTables filter. DotGain picks a filter from the full-tone standard,
 * measures full tone and tint under it and passes both densities to TviFromDensity.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry;

public class DensitometryCalculator(
    ICieCoordinateCalculator cieCoordinateCalculator)
    : IDensitometryCalculator
{
    public double[] GetDensitySpectrum(SpectrumDto sampleSpectrum, SpectrumDto substrateSpectrum)
    {
        var densitySpectrum = new double[43];
        for (var i = 0; i < 43; i++)
        {
            // The tiny addend keeps a zero sample value from dividing by zero. Example: substrate
            // 0.9 and sample 0.09 give log10(10), about 1.
            densitySpectrum[i] = Math.Log10(substrateSpectrum.SpectralData[i] /
                                            (sampleSpectrum.SpectralData[i] + 0.000000001));
        }

        return densitySpectrum;
    }

    public double[] GetSampleSpectrum(double[] densitySpectrum, SpectrumDto substrateSpectrum)
    {
        var sampleSpectrum = new double[43];
        for (var i = 0; i < 43; i++)
        {
            // Inverts GetDensitySpectrum: substrate 0.9 with density 1 gives 0.9 / 10 = 0.09, up
            // to the small addend used there.
            sampleSpectrum[i] = substrateSpectrum.SpectralData[i] / Math.Pow(10, densitySpectrum[i]);
        }

        return sampleSpectrum;
    }

    public (int, double) DensityLambdaMax(SpectrumDto substrate, SpectrumDto sample, bool relativeMode)
    {
        var densityArray = new double[43];

        for (var i = 0; i < 43; i++)
        {
            // Unlike GetDensitySpectrum, no addend is used here, so a zero sample value yields
            // positive infinity.
            densityArray[i] = Math.Log10((relativeMode ? substrate.SpectralData[i] : 1) / sample.SpectralData[i]);
        }

        // Starting at -100 lets any real density win the first comparison. The strict > keeps the
        // shortest wavelength when several points tie.
        var lastMaximum = -100.0;
        var lastMaximumLambda = 360;
        for (int i = 0, lambda = 360; i < 43; i++, lambda += 10)
        {
            if (densityArray[i] > lastMaximum)
            {
                lastMaximumLambda = lambda;
                lastMaximum = densityArray[i];
            }
        }

        return (lastMaximumLambda, lastMaximum);
    }

    public double DensityLambda(SpectrumDto substrate, SpectrumDto sample, int lambda, bool relativeMode)
    {
        // Maps a wavelength to its index: 550 nm gives (550 - 360) / 10 = 19. Convert.ToInt32
        // rounds off-grid halves to even, so 365 nm maps to index 0.
        var i = Convert.ToInt32((lambda - 360) / 10.0);
        return Math.Log10((relativeMode ? substrate.SpectralData[i] : 1) / sample.SpectralData[i]);
    }

    public double Density(SpectrumDto substrate, SpectrumDto sample, DensitometryFilterStandardEnum filterStandardEnum,
        DensitometryFilterEnum filterEnum, bool relativeMode)
    {
        var densityFilter =
            DensityTables.SelectFilterFromStandard(filterStandardEnum, filterEnum);

        // In absolute mode the reference is the filter sum. That equals integrating a spectrum
        // that is 1 at every point, matching the 1 used in DensityLambda.
        var filteredSubstrate =
            relativeMode ? IntegrateSpec(substrate, densityFilter) : densityFilter.Sum();
        var filteredSample = IntegrateSpec(sample, densityFilter);
        return DensityFromIntegration(filteredSubstrate, filteredSample);
    }

    internal static double DensityFromIntegration(double filteredSubstrate, double filteredSample)
    {
        return Math.Log10(filteredSubstrate / filteredSample);
    }

    public DensitometryFilterEnum CmykRegion(SpectrumDto spectrum)
    {
        return CmykRegion(spectrum, IlluminantObserver.D65Ten);
    }

    public DensitometryFilterEnum CmykRegion(SpectrumDto spectrum, IlluminantObserver illuminantObserver)
    {
        var cieLabCh = cieCoordinateCalculator.LabChFromSpectrum(spectrum, illuminantObserver);
        var l = cieLabCh.L;
        var c = cieLabCh.C;
        var h = cieLabCh.h;

        // A colour counts as black, before hue is considered, when it is very dark, or when it is
        // under L 50 and UbuntCalculator.Unbunt returns true.
        if (l < 10 || (l < 50 && UbuntCalculator.Unbunt(l, c, h)))
        {
            return DensitometryFilterEnum.K;
        }

        // Hue bands: (30, 150] is Y and (150, 270] is C. Everything else, including h up to 30 and
        // above 270, falls through to M; for example h = 200 gives C.
        if (h is > 30 and <= 150)
        {
            return DensitometryFilterEnum.Y;
        }

        if (h is > 150 and <= 270)
        {
            return DensitometryFilterEnum.C;
        }

        return DensitometryFilterEnum.M;
    }

    /// <summary>
    /// The filter tables start at 340 nm and the spectrum at 360 nm, so weight i applies to
    /// spectral point i-2; weights 0 and 1 apply to points 0 and 1. The filter has length
    /// spectrum+2 or less.
    /// </summary>
    private static double IntegrateSpec(SpectrumDto spectra, double[] filter)
    {
        var intF = (spectra.SpectralData[0] * filter[0])
                   + (spectra.SpectralData[1] * filter[1]);
        // With a 45-weight filter, i runs to 44 and reads point 42, the last of the 43.
        for (var i = 2; i < filter.Length; i++)
        {
            intF += spectra.SpectralData[i - 2] * filter[i];
        }

        return intF;
    }

    public double DensityRelativeMode(SpectrumDto substrate, SpectrumDto sample,
        DensitometryFilterStandardEnum filtStandardEnum, DensitometryFilterEnum filterEnum)
    {
        return Density(substrate, sample, filtStandardEnum, filterEnum, true);
    }

    private double[] DensityAllFilters(SpectrumDto substrate, SpectrumDto sample,
        DensitometryFilterStandardEnum filtStandardEnum, bool relativeMode)
    {
        return
        [
            Density(substrate, sample, filtStandardEnum, DensitometryFilterEnum.C, relativeMode),
            Density(substrate, sample, filtStandardEnum, DensitometryFilterEnum.M, relativeMode),
            Density(substrate, sample, filtStandardEnum, DensitometryFilterEnum.Y, relativeMode),
            Density(substrate, sample, filtStandardEnum, DensitometryFilterEnum.K, relativeMode)
        ];
    }

    public (double dotGain, DensitometryFilterEnum
        filter) DotGain(SpectrumDto substrate, SpectrumDto fulltoneStandard, SpectrumDto fulltoneSample,
            SpectrumDto sample, IlluminantObserver illuminantObserverEnum, double breakdownLevelPercent,
            DensitometryFilterStandardEnum filterStandard, bool relativeMode)
    {
        // The filter is chosen from the full-tone standard, not from the measured full tone, so
        // both densities below share one filter.
        var cmyk = CmykRegion(fulltoneStandard, substrate, illuminantObserverEnum, filterStandard, relativeMode);
        var densityFulltone = Density(substrate, fulltoneSample, filterStandard, cmyk,
            relativeMode);
        var densitySample = Density(substrate, sample, filterStandard, cmyk,
            relativeMode);
        return (TviFromDensity(breakdownLevelPercent, densitySample, densityFulltone), cmyk);
    }

    internal static double TviFromDensity(double breakdownLevelPercent, double densitySample, double densityFulltone)
    {
        // Turns each density back into a covered fraction, 1 - 10^-D, and scales the tint's
        // fraction to the full tone's. Example: sample 0.5 and full tone 1.5 give 0.684 / 0.968 *
        // 100 = 70.6, and a breakdown level of 50 leaves 20.6.
        return ((1 - Math.Pow(10, -densitySample)) / (1 - Math.Pow(10, -densityFulltone))) *
               100 - breakdownLevelPercent;
    }

    private DensitometryFilterEnum CmykRegion(SpectrumDto standard, SpectrumDto substrate,
        IlluminantObserver illuminantObserverEnum, DensitometryFilterStandardEnum filterStandard, bool relativeMode)
    {
        var ciCalc = new CieCoordinateCalculator();
        var cielab = ciCalc.CalculateFromSpectrum(standard, illuminantObserverEnum);

        if (cielab.L < 10 || (cielab.L < 50 && UbuntCalculator.Unbunt(cielab.L, cielab.C, cielab.h)))
        {
            return DensitometryFilterEnum.K;
        }

        var densities = DensityAllFilters(substrate, standard, filterStandard, relativeMode);

        // Ties fall to later branches, so with C equal to M the choice is between M and Y.
        // Example: C 1.2, M 0.4, Y 0.9 gives C; C 0.8, M 0.3, Y 1.1 gives Y.
        if (densities[0] > densities[1])
        {
            if (densities[0] > densities[2])
            {
                return DensitometryFilterEnum.C;
            }
            return DensitometryFilterEnum.Y;
        }

        if (densities[1] > densities[2])
        {
            return DensitometryFilterEnum.M;
        }
        return DensitometryFilterEnum.Y;
    }
}
