/*
 * Resamples a spectrum at one fifth of its step with Sprague interpolation written as a sparse
 * matrix. Interpolate pads the input with two extrapolated points at each end. An instance's
 * indexer gives the weight of each padded input for each output point, and the output comes from
 * combining that matrix with the padded vector. Output points that fall on input wavelengths
 * reproduce the input exactly.
 */
namespace Selratia.Compute.Services.Numerics;

using System;
using System.Linq;
using Colorimetry.AstmE2022;

public class SpragueInterpolation : IMatrix
{
    private int bq;
    private static readonly double[][] ExtensionWeights;
    /// <summary>
    /// Each ExtensionWeights row sums to 209, and this factor is its reciprocal, so a constant
    /// spectrum is extended by the same constant.
    /// </summary>
    private const double ExtensionWeightsFactor = 0.004784688995215311;

    public SpragueInterpolation(int numInputValues)
    {
        bq = numInputValues;
    }

    private static double DotProduct(ReadOnlySpan<double> v1, ReadOnlySpan<double> v2, double k = 1)
    {
        if (v1.Length != v2.Length)
        {
            throw new ArgumentException("must have the same length as v1", nameof(v2));
        }
        double result = 0;
        for (int i = 0; i < v1.Length; i++)
        {
            result += v1[i] * v2[i];
        }

        return result * k;
    }

    private static ColumnVector GetExtendedVector(ReadOnlySpan<double> values)
    {
        if (values.Length < 6)
        {
            throw new ArgumentException("must have at least 6 elements", nameof(values));
        }
        // The two leading padding points are weighted from the first six values and the two
        // trailing ones from the last six. The last two weight rows are the first two reversed, so
        // both ends are treated symmetrically.
        double first1 = DotProduct(ExtensionWeights[0], values[..6], ExtensionWeightsFactor);
        double first2 = DotProduct(ExtensionWeights[1], values[..6], ExtensionWeightsFactor);
        double last1 = DotProduct(ExtensionWeights[2], values[^6..], ExtensionWeightsFactor);
        double last2 = DotProduct(ExtensionWeights[3], values[^6..], ExtensionWeightsFactor);
        double[] extended = new double[values.Length + 4];
        int i = 0;
        extended[i++] = first1;
        extended[i++] = first2;
        values.CopyTo(extended.AsSpan(i, values.Length));
        i += values.Length;
        extended[i++] = last1;
        extended[i] = last2;
        return new ColumnVector(extended);
    }

    /// <summary>
    /// Gives five outputs per input interval plus the final point, e.g. 11 inputs give 51 outputs.
    /// </summary>
    public int NumRows => (bq - 1) * 5 + 1;

    public int NumColumns => bq + 4;

    private static readonly double[][] InterpolationWeightsT =
    [
        [0, 2, -1, -9, 13, -5],
        [0, -16, 16, 39, -64, 25],
        [24, 0, -30, -70, 126, -50],
        [0, 16, 16, 66, -124, 50],
        [0, -2, -1, -33, 61, -25],
        [0, 0, 0, 7, -12, 5],
    ];
    /// <summary>
    /// This factor equals 1/24. The six weights at any position sum to 1, because the constant
    /// terms total 24 and every higher-power column sums to 0.
    /// </summary>
    private const double InterpolationWeightsFactor = 24.0 / 576.0;

    /// <summary>
    /// Holds powers 0 through 5 of the positions 0.2, 0.4, 0.6 and 0.8 inside an input interval.
    /// Row r-1 serves output rows with remainder r.
    /// </summary>
    private static readonly double[][] PowersOfX = Enumerable.Range(1, 4).Select(r =>
    {
        double x = r * 0.2;
        double x2 = x * x;
        double x3 = x2 * x;
        double x4 = x2 * x2;
        double x5 = x2 * x3;
        return new double[] { 1, x, x2, x3, x4, x5 };
    }).ToArray();

    public double this[int i, int j]
    {
        get
        {
            // Output row i lies r fifths past input j0, which sits in padded column j0 + 2. For
            // example, i = 7 gives j0 = 1 and r = 2, so x = 0.4.
            int j0 = Math.DivRem(i, 5, out int r);
            if (r == 0)
            {
                if (j0 + 2 != j)
                {
                    return 0;
                }
                return 1;
            }
            // Other rows use only padded columns j0 to j0 + 5, i.e. inputs j0 - 2 through j0 + 3,
            // with padding standing in beyond either end.
            if (j < j0 || j0 + 5 < j)
            {
                return 0;
            }
            return DotProduct(InterpolationWeightsT[j - j0], PowersOfX[r - 1], 1) * InterpolationWeightsFactor;
        }
    }

    static SpragueInterpolation()
    {
        ExtensionWeights = [
            [884, -1960, 3033, -2648, 1080, -180],
            [508, -540, 488, -367, 144, -24],
            [-24, 144, -367, 488, -540, 508],
            [-180, 1080, -2648, 3033, -1960, 884],
        ];
    }

    public static DiscreteSpectrum Interpolate(DiscreteSpectrum u)
    {
        // The output step is Step / 5 over the same range, e.g. a step of 10 gives 2. Fewer than
        // six input values throw in GetExtendedVector.
        if (u.Step % 5 != 0)
        {
            throw new ArgumentException("step must be a multiple of 5", nameof(u));
        }
        ColumnVector UVec = GetExtendedVector(u.AsSpan());
        SpragueInterpolation interpolation = new(u.Length);
        MatrixProduct interpolated = new(interpolation, UVec);
        double[] plotValues = Enumerable.Range(0, interpolated.NumRows).Select(i => interpolated[i, 0]).ToArray();
        return new DiscreteSpectrum(u.StartWavelength, u.EndWavelength, u.Step / 5, plotValues);
    }
}
