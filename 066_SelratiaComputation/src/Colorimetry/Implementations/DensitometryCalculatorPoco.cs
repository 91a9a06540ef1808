/*
 * Status and DIN densitometry on reflectance spectra given as plain arrays, with the sample count
 * selecting the wavelength grid. Each filtered density flows through GetFilter, which reads the
 * compute layer's filter table at the spectrum's wavelengths, and then Integrate, with the
 * substrate or a white of reflectance 1 as reference. The overloads that pick a channel judge the
 * standard in CIELab D65/10°: dark or unbunt colours are K, others take the chromatic filter of
 * highest density. DotGain, CmykRegion and the per-wavelength methods build on these same helpers,
 * and none of the methods keeps state between calls.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Densitometry on plain spectral arrays of any supported format. The filter weightings are the
/// compute layer's <see cref="DensityTables"/> (340 to 780 nm at 10 nm), read at the wavelengths
/// of the spectrum; black is judged as in the compute layer's densitometry calculator.
/// </summary>
public class DensitometryCalculatorPoco : IDensitometryCalculatorPoco
{
    /// <summary>
    /// Grid of the filter tables, used in GetFilter to turn a wavelength into a fractional table
    /// index.
    /// </summary>
    private const int FilterFirstWavelength = 340;
    private const int FilterStep = 10;

    /// <summary>
    /// These names go through ParseFilterStandard: "StatusT" becomes T and "StatusE" becomes E once
    /// the STATUS prefix is removed, and "DIN" matches by prefix.
    /// </summary>
    public string FilterStandardStatusT => "StatusT";
    public string FilterStandardStatusE => "StatusE";
    public string FilterStandardDin => "DIN";

    public double[] GetDensitySpectrum(double[] sampleSpectrum, double[] substrateSpectrum)
    {
        var densitySpectrum = new double[sampleSpectrum.Length];
        for (var i = 0; i < densitySpectrum.Length; i++)
        {
            // The tiny offset keeps a zero sample reflectance from dividing by zero. For substrate
            // 0.9 and sample 0.09 the density is log10(10) = 1.
            densitySpectrum[i] = Math.Log10(substrateSpectrum[i] / (sampleSpectrum[i] + 0.000000001));
        }

        return densitySpectrum;
    }

    public double[] GetSampleSpectrum(double[] densitySpectrum, double[] substrateSpectrum)
    {
        var sampleSpectrum = new double[densitySpectrum.Length];
        for (var i = 0; i < sampleSpectrum.Length; i++)
        {
            // Inverts GetDensitySpectrum up to its small offset: density 1 over substrate 0.9
            // gives 0.9 / 10 = 0.09.
            sampleSpectrum[i] = substrateSpectrum[i] / Math.Pow(10, densitySpectrum[i]);
        }

        return sampleSpectrum;
    }

    /// <summary>
    /// Murray-Davies tone value of the sample minus the breakdown level, in the filter of the
    /// full-tone standard.
    /// </summary>
    public double DotGain(double[] substrate, double[] fulltoneStandard, double[] fulltoneSample, double[] sample,
        double breakdownLevelPercent, string filterStandard, bool relativeMode, out char cmyk)
    {
        // Only the channel is kept from this call, so the standard fixes the filter for both
        // following densities.
        Density(substrate, fulltoneStandard, filterStandard, relativeMode, out cmyk);
        var densityFulltone = Density(substrate, fulltoneSample, filterStandard, relativeMode, cmyk);
        var densitySample = Density(substrate, sample, filterStandard, relativeMode, cmyk);
        // Example: sample density 0.3 and full-tone density 1.5 give (1 - 0.501) / (1 - 0.0316) *
        // 100 ≈ 51.55, minus a breakdown level of 50 gives 1.55.
        return ((1 - Math.Pow(10, -densitySample)) / (1 - Math.Pow(10, -densityFulltone))) * 100 - breakdownLevelPercent;
    }

    public double DensityLambda(double[] substrate, double[] sample, int lambda, bool relativeMode)
    {
        var format = GetFormat(sample);
        // Convert.ToInt32 rounds to the nearest grid point, halfway values to even; on a grid
        // starting at 380 nm with 10 nm steps, 555 nm gives 17.5, then 18, which is 560 nm.
        var i = Convert.ToInt32((lambda - format.FirstValue) / (double)format.Step);
        return Math.Log10((relativeMode ? substrate[i] : 1) / sample[i]);
    }

    public double DensityLambdaMax(double[] substrate, double[] sample, bool relativeMode, out int lambdaMax)
    {
        var format = GetFormat(sample);
        // Starts below any density a positive reflectance can give, so the first wavelength always
        // sets the maximum; ties keep the earlier wavelength because the test is strict.
        var lastMaximum = -100.0;
        lambdaMax = format.FirstValue;
        for (var i = 0; i < sample.Length; i++)
        {
            var density = Math.Log10((relativeMode ? substrate[i] : 1) / sample[i]);
            if (density > lastMaximum)
            {
                lastMaximum = density;
                lambdaMax = format.FirstValue + i * format.Step;
            }
        }

        return lastMaximum;
    }

    /// <summary>
    /// The channel is the one of the sample itself: K for dark or unbunt colours, else the
    /// filter with the highest density.
    /// </summary>
    public double Density(double[] substrate, double[] sample, string filterStandard, bool relativeMode, out char cmyk)
        => Density(substrate, sample, sample, filterStandard, relativeMode, out cmyk);

    public double Density(double[] substrate, double[] sample, string filterStandard, char cmyk)
        => Density(substrate, sample, filterStandard, true, cmyk);

    public double Density(double[] substrate, double[] sample, string filterStandard, bool relativeMode, char cmyk)
    {
        var filter = GetFilter(sample, ParseFilterStandard(filterStandard), ToFilter(cmyk));
        // Without relative mode the reference is a white of reflectance 1 at every wavelength,
        // whose weighted sum is just the sum of the weights.
        var filteredSubstrate = relativeMode ? Integrate(substrate, filter) : Sum(filter);
        // Integrate has no wavelength step factor, which cancels because numerator and denominator
        // use the same weights.
        return Math.Log10(filteredSubstrate / Integrate(sample, filter));
    }

    public double Density(double[] substrate, double[] standard, double[] sample, IEquatable<string> filterStandard,
        bool relativeMode, out char cmyk)
    {
        // A null filter standard becomes the empty string, which ParseFilterStandard reads as no
        // weighting.
        var filterStandardString = filterStandard?.ToString() ?? "";
        // The channel comes from the standard's colour, not the sample's.
        var labCh = ColorCoordinateCalculator.LabChFromSpectrum(standard, StdIlluminant.D65, StdObserver.TenDegree, BandpassCorrectedState.Unknown);
        if (labCh.L < 10 || (labCh.L < 50 && UbuntCalculator.Unbunt(labCh.L, labCh.C, labCh.h)))
        {
            cmyk = 'k';
        }
        else
        {
            // All four densities are computed, but only c, m and y take part in the choice below.
            var densities = Density(substrate, standard, filterStandard, relativeMode);
            // Ties fall through to the later filter, as in the compute layer.
            cmyk = densities[0] > densities[1]
                ? (densities[0] > densities[2] ? 'c' : 'y')
                : (densities[1] > densities[2] ? 'm' : 'y');
        }

        return Density(substrate, sample, filterStandardString, relativeMode, cmyk);
    }

    /// <summary>
    /// Densities in the order c, m, y, k.
    /// </summary>
    public double[] Density(double[] substrate, double[] sample, IEquatable<string> filterStandard, bool relativeMode)
    {
        // Each channel builds its own filter, so the format is looked up four times.
        var filterStandardString = filterStandard?.ToString() ?? "";
        return
        [
            Density(substrate, sample, filterStandardString, relativeMode, 'c'),
            Density(substrate, sample, filterStandardString, relativeMode, 'm'),
            Density(substrate, sample, filterStandardString, relativeMode, 'y'),
            Density(substrate, sample, filterStandardString, relativeMode, 'k')
        ];
    }

    /// <summary>
    /// K for dark or unbunt colours, otherwise the hue region: y for 30 to 150 degrees, c for 150
    /// to 270 and m for the rest.
    /// </summary>
    public char CmykRegion(double[] standard)
    {
        var labCh = ColorCoordinateCalculator.LabChFromSpectrum(standard, StdIlluminant.D65, StdObserver.TenDegree, BandpassCorrectedState.Unknown);
        if (labCh.L < 10 || (labCh.L < 50 && UbuntCalculator.Unbunt(labCh.L, labCh.C, labCh.h)))
        {
            return 'k';
        }

        // A hue of exactly 30 falls to m, 150 to y and 270 to c, since each region excludes its
        // lower bound.
        if (labCh.h is > 30 and <= 150)
        {
            return 'y';
        }

        return labCh.h is > 150 and <= 270 ? 'c' : 'm';
    }

    /// <summary>
    /// Only spectra whose sample count matches a known format are accepted; any other length
    /// throws.
    /// </summary>
    private static SpectrumFormat GetFormat(double[] spectrum)
        => SpectrumFormat.GetSpectrumFormatByValuesCount(spectrum.Length)
           ?? throw new ApplicationException($"Not supported spectrum format, number of values: {spectrum.Length}.");

    /// <summary>
    /// "T", "StatusT", "T20010", ... give status T, "E", "StatusE", ... status E, "DIN..." the DIN
    /// standard; an empty string means no density weighting.
    /// </summary>
    private static DensitometryFilterStandardEnum? ParseFilterStandard(string filterStandard)
    {
        // Examples: "StatusT" becomes "STATUST", then "T", giving T; "DIN 16536" gives DIN;
        // "Status" alone becomes empty after the prefix and throws.
        var name = (filterStandard ?? "").Trim().ToUpperInvariant();
        if (name.Length == 0) return null;
        if (name.StartsWith("DIN")) return DensitometryFilterStandardEnum.DIN;
        if (name.StartsWith("STATUS")) name = name.Substring("STATUS".Length);
        if (name.StartsWith("T")) return DensitometryFilterStandardEnum.T;
        if (name.StartsWith("E")) return DensitometryFilterStandardEnum.E;
        if (name.StartsWith("I")) return DensitometryFilterStandardEnum.I;
        throw new NotSupportedException($"Unknown density filter standard '{filterStandard}'.");
    }

    private static DensitometryFilterEnum ToFilter(char cmyk) => char.ToLowerInvariant(cmyk) switch
    {
        'c' => DensitometryFilterEnum.C,
        'm' => DensitometryFilterEnum.M,
        'y' => DensitometryFilterEnum.Y,
        'k' => DensitometryFilterEnum.K,
        _ => throw new ArgumentOutOfRangeException(nameof(cmyk), cmyk, null)
    };

    /// <summary>
    /// The filter weighting at each wavelength of the spectrum (0 outside the table); without a
    /// filter standard every wavelength weighs 1.
    /// </summary>
    private static double[] GetFilter(double[] spectrum, DensitometryFilterStandardEnum? filterStandard, DensitometryFilterEnum filter)
    {
        var format = GetFormat(spectrum);
        var weights = new double[spectrum.Length];
        if (filterStandard == null)
        {
            // Without a standard every wavelength weighs 1, so the density is an unweighted mean
            // over the spectrum.
            for (var i = 0; i < weights.Length; i++) weights[i] = 1.0;
            return weights;
        }

        var table = DensityTables.SelectFilterFromStandard(filterStandard.Value, filter);
        for (var i = 0; i < weights.Length; i++)
        {
            // Example: a sample at 345 nm gives index 0.5, so its weight is the mean of table[0]
            // and table[1].
            var index = (format.FirstValue + i * format.Step - FilterFirstWavelength) / (double)FilterStep;
            var lower = (int)Math.Floor(index);
            // Wavelengths outside the table keep the array's default weight of 0 and do not count.
            if (lower < 0 || lower >= table.Length) continue;
            var fraction = index - lower;
            // The last table entry has no right neighbour, so it is used as it stands.
            weights[i] = lower + 1 < table.Length
                ? table[lower] * (1 - fraction) + table[lower + 1] * fraction
                : table[lower];
        }

        return weights;
    }

    private static double Integrate(double[] spectrum, double[] filter)
    {
        var sum = 0.0;
        // The filter must be at least as long as the spectrum; GetFilter makes it exactly as long.
        for (var i = 0; i < spectrum.Length; i++) sum += spectrum[i] * filter[i];
        return sum;
    }

    private static double Sum(double[] filter)
    {
        var sum = 0.0;
        foreach (var weight in filter) sum += weight;
        return sum;
    }
}
