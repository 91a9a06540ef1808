/*
 * Resamples a spectrum from one wavelength grid onto another by piecewise Lagrange interpolation.
 * The public entry checks that the format pair is supported and builds evenly spaced grids from
 * each format's first value, last value and value count. It then evaluates, at each target
 * wavelength, a low-order polynomial through the nearest source points.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Numerics.Interpolation;

/// <summary>
/// Lagrange interpolation.
/// </summary>
public static class LagrangeInterpolation
{
    /// <summary>
    /// Interpolates a spectrum given in the input format onto the wavelength grid of the target format.
    /// </summary>
    /// <exception cref="ApplicationException"></exception>
    public static double[] InterpolateSpectrum(double[] inputSpectrum, SpectrumFormat inputFormat, SpectrumFormat targetFormat)
    {
        // Equal formats return the caller's own array, not a copy.
        if (inputFormat == targetFormat)
        {
            return inputSpectrum;
        }

        // Only these six source/target pairs are accepted; any other pair, including the reverse
        // direction, reaches the throw below.
        if (inputFormat == SpectrumFormat.R4002016 && targetFormat == SpectrumFormat.R4001031 ||
            inputFormat == SpectrumFormat.R3602018 && targetFormat == SpectrumFormat.R3601035 ||
            inputFormat == SpectrumFormat.R3602020 && targetFormat == SpectrumFormat.R3601039 ||
            (inputFormat == SpectrumFormat.R4002016 && targetFormat == SpectrumFormat.R4000561) ||
            (inputFormat == SpectrumFormat.R4001031 && targetFormat == SpectrumFormat.R4000561) ||
            (inputFormat == SpectrumFormat.R3801036 && targetFormat == SpectrumFormat.R3800571))
        {
            return Interpolate(inputSpectrum, inputFormat, targetFormat);
        }

        throw new ApplicationException("Conversion not supported (" + inputSpectrum.Length + ", inputFormat="
                                       + inputFormat + ", targetFormat=" + targetFormat + ")");
    }
    
    private static double[] Interpolate(double[] sourceSpectrum, SpectrumFormat sourceFormat, SpectrumFormat targetFormat)
    {
        // The spectrum must hold exactly as many values as the source format defines, or the
        // source grid would not line up with it.
        if (sourceSpectrum.Length != sourceFormat.ValuesCount)
            throw new ArgumentException($"Incompatible range {sourceSpectrum.Length} != {sourceFormat.ValuesCount}");
        
        // spectral space
        var ls = new LinearInterpolation();
        var ssm = ls.LinearSpace(
            sourceFormat.FirstValue, 
            sourceFormat.LastValue, 
            sourceFormat.ValuesCount);
		
        // transfer space
        var tssm = ls.LinearSpace(
            targetFormat.FirstValue, 
            targetFormat.LastValue, 
            targetFormat.ValuesCount);

        // Target wavelengths outside the source range are extrapolated from the three end points.
        return Interpolate(ssm, sourceSpectrum, tssm);
    }

    /// <summary>
    /// x must be ascending for the neighbour search in CmInterpol. Only the lengths of x and y are
    /// checked, and an empty xArgs yields an empty result.
    /// </summary>
    public static double[] Interpolate(double[] x, double[] y, double[] xArgs)
    {
        // Überprüfe dass x und y kompatibel sind
        if (x.Length != y.Length)
        {
            throw new ApplicationException("x and y arrays not compatible in Lagrange Interpolation");
        }

        var result = new double[xArgs.Length];
        for (var k = 0; k < xArgs.Length; k++)
        {
            result[k] = CmInterpol(x, y, xArgs[k]);
        }

        return result;
    }

    private static double CmInterpol(double[] x, double[] y, double xarg)
    {
        int n = x.Length;
        int i, j, k;
        int l = 0;

        double p1;
        double p2;
        double p3;

        if (n == 1)
        {
            return y[0];
        }

        if (n == 2)
        {
            // A straight line through both points is also used outside them: x={0,2}, y={1,5},
            // xarg=1 gives 5-2*1=3.
            return y[1] - (y[1] - y[0]) / (x[1] - x[0]) * (x[1] - xarg);
        }

        if (xarg <= x[1])
        {
            i = 0;
            j = 1;
            k = 2;
        }
        else if (xarg >= x[n - 2])
        {
            i = n - 3;
            j = n - 2;
            k = n - 1;
        }
        else
        {
            k = 2;
            // k moves to the first point at or above xarg but stops at n-3, so i=k-2, j=k-1, k and
            // l=k+1 are four neighbours that straddle xarg where the grid allows.
            while (k < n - 3 && xarg > x[k])
            {
                k++;
            }

            i = k - 2;
            j = k - 1;
            l = k + 1;
        }

        // This is the same test as the interior branch, so the cubic is used only where four
        // points were chosen. Duplicate x values would zero a denominator and give infinity or
        // NaN.
        if (xarg > x[1] && xarg < x[n - 2])
        {
            p1 = ((xarg - x[j]) * (xarg - x[k]) * (xarg - x[l])) / ((x[i] - x[j]) * (x[i] - x[k]) * (x[i] - x[l]));
            p2 = ((xarg - x[i]) * (xarg - x[k]) * (xarg - x[l])) / ((x[j] - x[i]) * (x[j] - x[k]) * (x[j] - x[l]));
            p3 = ((xarg - x[i]) * (xarg - x[j]) * (xarg - x[l])) / ((x[k] - x[i]) * (x[k] - x[j]) * (x[k] - x[l]));
            var p4 = ((xarg - x[i]) * (xarg - x[j]) * (xarg - x[k])) / ((x[l] - x[i]) * (x[l] - x[j]) * (x[l] - x[k]));
            return p1 * y[i] + p2 * y[j] + p3 * y[k] + p4 * y[l];
        }

        p1 = ((xarg - x[j]) * (xarg - x[k])) / ((x[i] - x[j]) * (x[i] - x[k]));
        p2 = ((xarg - x[i]) * (xarg - x[k])) / ((x[j] - x[i]) * (x[j] - x[k]));
        p3 = ((xarg - x[i]) * (xarg - x[j])) / ((x[k] - x[i]) * (x[k] - x[j]));
        return p1 * y[i] + p2 * y[j] + p3 * y[k];
    }
}
