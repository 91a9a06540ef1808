using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Services.Numerics;
namespace Selvera.Evaluation.Application.Computation;

/// <summary>
/// Converts a reflectance curve from any known <see cref="SpectrumFormat"/> to the canonical
/// <see cref="SpectrumFormat.R3601043"/> grid.
/// </summary>
/// <remarks>
/// Colibri's legacy converter is used first. When it does not support the curve and the source
/// format is known, the curve is converted locally: grids with a different step are Lagrange-resampled
/// (for some known grids via an intermediate grid), then the values are sliced onto the target grid,
/// repeating the first and last values where the target extends beyond the source.
/// </remarks>
public static class SpectrumFormatConverter
{

    /// <summary>
    /// Converts a reflectance curve to the canonical <see cref="SpectrumFormat.R3601043"/> grid.
    /// A curve already on that grid is returned unchanged; otherwise Colibri's legacy converter is
    /// used, falling back to a local conversion from the source format when Colibri does not
    /// support the curve.
    /// </summary>
    /// <param name="spectralData">The reflectance-factor values, ordered by ascending wavelength.</param>
    /// <param name="sourceSpectrumFormat">The grid the values are recorded on, or <c>null</c> when
    /// unknown. Without it no fallback conversion is attempted.</param>
    /// <param name="strict">When true, no fallback conversion is attempted.</param>
    public static double[] ConvertToLegacySpectrum(
        double[] spectralData,
        SpectrumFormat? sourceSpectrumFormat,
        bool strict = false)
    {
        // A curve already on the canonical grid needs no conversion.
        if (sourceSpectrumFormat is not null
            && sourceSpectrumFormat == SpectrumFormat.R3601043)
        {
            // Returned as the same array, not a copy; callers share it with the input.
            return spectralData;
        }

        try
        {
            // Colibri's converter is tried first even for known formats; only
            // NotImplementedException falls through to the local path, other exceptions propagate.
            return LegacySpectrumConverter.ConvertSpectrum(spectralData);
        }
        catch (NotImplementedException) when (!strict && sourceSpectrumFormat is not null)
        {
            // The fallback always targets the canonical grid; strict mode or a null format
            // rethrows the NotImplementedException.
            return ConvertSpectrumFormat(spectralData, sourceSpectrumFormat, SpectrumFormat.R3601043);
        }
    }

    /// <summary>
    /// Converts the spectrum from the source format to a specified target format.
    /// </summary>
    private static double[] ConvertSpectrumFormat(
        IReadOnlyCollection<double> yValues,
        SpectrumFormat sourceFormat,
        SpectrumFormat targetFormat)
    {
        ArgumentNullException.ThrowIfNull(sourceFormat);
        ArgumentNullException.ThrowIfNull(targetFormat);

        // Guard against the wildcard format with a clear message rather than letting a
        // division by its step of 0 surface as "Attempted to divide by zero."
        if (sourceFormat == SpectrumFormat.Wildcard || targetFormat == SpectrumFormat.Wildcard)
        {
            throw new InvalidOperationException(
                "Wildcard SpectrumFormat not supported.");
        }

        // Copied so that the caller's collection is never modified by the resampling below.
        var valuesArray = yValues.ToArray();

        // Identical formats need no conversion.
        if (sourceFormat == targetFormat)
        {
            return valuesArray;
        }

        // Steps differ, so values must be resampled before slicing can pick every n-th point.
        if (NeedInterpolation(sourceFormat, targetFormat))
        {
            // For these pairs a direct resample would leave a step or start that the slicing below
            // cannot align, so an intermediate grid is chosen; later matches override earlier
            // ones.
            SpectrumFormat? interpolatedTarget = null;
            // Interpolate to the 5 nm grid first.
            if ((sourceFormat == SpectrumFormat.R4002016 || sourceFormat == SpectrumFormat.R4001031)
                && targetFormat == SpectrumFormat.R3700583)
            {
                interpolatedTarget = SpectrumFormat.R4000561;
            }

            if (sourceFormat == SpectrumFormat.R3801036 && targetFormat == SpectrumFormat.R3700583)
            {
                interpolatedTarget = SpectrumFormat.R3800571;
            }

            if (sourceFormat == SpectrumFormat.R4002016)
            {
                if (targetFormat == SpectrumFormat.R3801036 || targetFormat == SpectrumFormat.R4001031)
                {
                    interpolatedTarget = SpectrumFormat.R4001031;
                }
            }

            if (sourceFormat == SpectrumFormat.R3602018)
            {
                if (targetFormat == SpectrumFormat.R3801036 || targetFormat == SpectrumFormat.R3601035)
                {
                    interpolatedTarget = SpectrumFormat.R3601035;
                }
            }

            if (sourceFormat == SpectrumFormat.R3602020)
            {
                if (targetFormat == SpectrumFormat.R3801036 || targetFormat == SpectrumFormat.R3601039)
                {
                    interpolatedTarget = SpectrumFormat.R3601039;
                }
            }

            if (interpolatedTarget is not null)
            {
                var resampled = LagrangeInterpolation.InterpolateSpectrum(
                    sourceFormat.Step, valuesArray, interpolatedTarget.Step);
                // When the intermediate grid is the requested target, the resampled curve is
                // already final.
                if (interpolatedTarget == targetFormat)
                {
                    return resampled;
                }

                valuesArray = resampled;
                // Slicing below then works from the intermediate grid, e.g. R4001031 → R4000561
                // before slicing onto R3700583.
                sourceFormat = interpolatedTarget;
            }
            else if (sourceFormat.Step > targetFormat.Step)
            {
                var resampled = LagrangeInterpolation.InterpolateSpectrum(
                    sourceFormat.Step, valuesArray, targetFormat.Step);
                // A coarser source is resampled to the target step and re-described with its new
                // count, e.g. 20 nm × 20 values becomes 10 nm × 39 values from 360 nm.
                sourceFormat = SpectrumFormat.Lookup(
                    sourceFormat.FirstValue, targetFormat.Step, resampled.Length);
                valuesArray = resampled;
            }
        }

        // Slicing requires the target step to be a multiple of the source step and both grids to
        // share phase; otherwise the whole curve is Lagrange-resampled.
        if (targetFormat.Step % sourceFormat.Step == 0
            && (targetFormat.FirstValue - sourceFormat.FirstValue) % targetFormat.Step == 0)
        {
            var resampled = new double[targetFormat.ValuesCount];
            var sourceIndex = 0;

            if (targetFormat.FirstValue > sourceFormat.FirstValue)
            {
                // Skips source values below the target start, e.g. target 380 on a 360/10 source
                // starts at index 2.
                sourceIndex = (targetFormat.FirstValue - sourceFormat.FirstValue) / sourceFormat.Step;
            }

            // e.g. a 10 nm target on a 5 nm source takes every second value.
            var resampleStep = targetFormat.Step / sourceFormat.Step;

            for (var resampleIndex = 0; resampleIndex < resampled.Length && sourceIndex < valuesArray.Length; resampleIndex++)
            {
                resampled[resampleIndex] = valuesArray[sourceIndex];

                // The index advances only while the target wavelength lies inside the source
                // range, so target points before the start repeat the first value and points past
                // the end repeat the last.
                if (targetFormat.FirstValue + resampleIndex * targetFormat.Step >= sourceFormat.FirstValue
                    && targetFormat.FirstValue + resampleIndex * targetFormat.Step < sourceFormat.LastValue)
                {
                    sourceIndex += resampleStep;
                }
            }

            // If the source runs out first, remaining target entries stay 0.
            return resampled;
        }

        // Reached for misaligned grids, including a finer target step with no intermediate; the
        // output length follows the interpolator, not the target count.
        return LagrangeInterpolation.InterpolateSpectrum(
            sourceFormat.Step, valuesArray, targetFormat.Step);
    }

    private static bool NeedInterpolation(SpectrumFormat sourceFormat, SpectrumFormat targetFormat)
    {
        return sourceFormat.Step != targetFormat.Step;
    }
}
