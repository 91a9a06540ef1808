/*
 * Supplies a square correction matrix of size numMeasurements whose entries are worked out on
 * demand from small coefficient tables rather than stored. The first rows come from the outer
 * table. The last rows are those same rows mirrored through the matrix centre. Every row in
 * between is the inner band slid along the diagonal. Three fixed coefficient sets are reachable
 * through the factory methods, and every row of every table sums to 1.0.
 */
using Selratia.Compute.Services.Numerics;

namespace Selratia.Compute.Services.Colorimetry.AstmE2022;

public class BandpassCorrectionMatrix: IMatrix
{
    /// <summary>
    /// Row 0 has 1 on the diagonal, so the end point is left unchanged. Row 1 has four taps because
    /// its left neighbour band would start before column 0. Sums: -0.10 + 1.21 - 0.12 + 0.01 =
    /// 1.00, and for the inner band 0.01 - 0.12 + 1.22 - 0.12 + 0.01 = 1.00.
    /// </summary>
    private static class BandPass5{
        public static readonly double[][] OuterCoefficients = {
            new[] { 1.00,  0.00,  0.00,  0.00 },
            new[] {-0.10,  1.21, -0.12,  0.01 }
        };

        public static readonly double[] InnerCoefficients =
        [
            0.01, -0.12, 1.22, -0.12, 0.01
        ];
    }

    /// <summary>
    /// The three-wide variants have one outer row with two taps (1.083 - 0.083 = 1.0) and an inner
    /// band of three taps (-0.083 + 1.166 - 0.083 = 1.0).
    /// </summary>
    private static class BandPass3V1{

        public static readonly double[][] OuterCoefficients = {
            new[] { 1.083, -0.083 }
        };

        public static readonly double[] InnerCoefficients =
        [
            -0.083, 1.166, -0.083
        ];
    }

    /// <summary>
    /// Same layout as BandPass3V1 with stronger weights: 1.1 - 0.1 and -0.1 + 1.2 - 0.1, both
    /// summing to 1.0.
    /// </summary>
    private static class BandPass3V2{
        public static readonly double[][] OuterCoefficients = {
            new[] { 1.100, -0.100 }
        };

        public static readonly double[] InnerCoefficients =
        [
            -0.100, 1.200, -0.100
        ];
    }

    /// <summary>
    /// Row k is used for matrix row k from the top and, mirrored, for row numMeasurements - 1 - k
    /// from the bottom. The table length is the number of such edge rows.
    /// </summary>
    private readonly double[][] _outerCoefficients;
    private readonly double[] _innerCoefficients;
    private readonly int _numMeasurements;

    public BandpassCorrectionMatrix(int numMeasurements, double[][] outerCoefficients, double[] innerCoefficients)
    {
        _numMeasurements = numMeasurements;
        _outerCoefficients = outerCoefficients;
        _innerCoefficients = innerCoefficients;
        // An odd length gives one centre tap for the diagonal and Length / 2 taps on each side,
        // which the middle-row branch of the indexer relies on.
        if (innerCoefficients.Length % 2 != 1)
            throw new ArgumentException("must have an odd number of coefficients", nameof(innerCoefficients));
    }

    /// <summary>
    /// The factories pass the shared static tables by reference, without copying them.
    /// </summary>
    public static BandpassCorrectionMatrix Create3V1(int numMeasurements)
    {
        return new BandpassCorrectionMatrix(numMeasurements, BandPass3V1.OuterCoefficients, BandPass3V1.InnerCoefficients);
    }
        
    public static BandpassCorrectionMatrix Create3V2(int numMeasurements)
    {
        return new BandpassCorrectionMatrix(numMeasurements, BandPass3V2.OuterCoefficients, BandPass3V2.InnerCoefficients);
    }

    public static BandpassCorrectionMatrix Create5(int numMeasurements)
    {
        return new BandpassCorrectionMatrix(numMeasurements, BandPass5.OuterCoefficients, BandPass5.InnerCoefficients);
    }

    public double this[int i, int j]
    {
        get
        {
            // Both indices are checked against numMeasurements, so an out-of-range access throws
            // instead of returning 0.
            if (i < 0 || i >= _numMeasurements) throw new ArgumentOutOfRangeException(nameof(i));
            if (j < 0 || j >= _numMeasurements) throw new ArgumentOutOfRangeException(nameof(j));

            // Top rows only fill the first a.Length columns. A larger j falls through to the final
            // return 0.0 because the three branches are exclusive.
            if (i < _outerCoefficients.Length)
            {
                var a = _outerCoefficients[i];
                if (j < a.Length)
                {
                    return a[j];
                }
            }
            else if (i >= _numMeasurements - _outerCoefficients.Length)
            {
                // Bottom rows mirror the top. With n = 10 and the five-wide tables, row 8 uses
                // outer row 1 and column j maps to 9 - j, so entry (8,8) is 1.21 and entry (8,9)
                // is -0.10.
                var a = _outerCoefficients[_numMeasurements - 1 - i];
                var j2 = _numMeasurements - 1 - j; // reflected on the right side
                if (j2 < a.Length)
                {
                    return a[j2];
                }
            }
            else
            {
                // Middle rows: deltaIndex is the half-width (2 for five taps). With i = 4, columns
                // 2 to 6 take inner[0..4] through j - i + deltaIndex, so the diagonal gets the
                // centre tap 1.22.
                var deltaIndex = _innerCoefficients.Length / 2;
                if (j >= i - deltaIndex && j <= i + deltaIndex)
                {
                    return _innerCoefficients[j- i + deltaIndex];
                }
            }
            
            // Every entry outside a row's band is zero, which keeps the matrix banded.
            return 0.0;
        }
    }

    public int NumRows => _numMeasurements;
    public int NumColumns => _numMeasurements;
}
