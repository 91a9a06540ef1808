/*
 * Maps a spectrum through a fixed tridiagonal weighting and back: Convert multiplies by the matrix
 * directly, while InverseConvert solves the same system through BandpassSolver with off-diagonal
 * weight 0.083.
 */
using System;

namespace Selratia.Compute.SelveraConversion.Infrastructure;

public static class AstmTable6ToTable5Converter
{
    public static double[] Convert(double[] spectralData)
    {
        ArgumentNullException.ThrowIfNull(spectralData);

        int length = spectralData.Length;

        // Lengths 1 and 2 are rejected, with different exception types for empty and short input.
        if (length < 3)
        {
                if (length == 0)
                {
                    throw new ArgumentException("Spectral data cannot be empty.");
                }
                else
                {
                    throw new Exception("Spectral data length cannot be less than 3.");
                }
        }

        var result = new double[spectralData.Length];
        // Edge rows fold the missing neighbour's weight into the centre, so each row sums to 1 and
        // [1,1,1] stays [1,1,1].
        result[0] = ((1.083) * spectralData[0]) + ((-0.083) * spectralData[1]);
        for (var i = 1; i < spectralData.Length - 1; i++)
        {
            result[i] = -0.083 * spectralData[i - 1] + spectralData[i] * 1.166 - 0.083 * spectralData[i + 1];
        }
        result[^1] = ((-0.083) * spectralData[^2]) + ((1.083) * spectralData[^1]);
        return result;
    }

    public static double[] InverseConvert(double[] spectralData)
    {
        return BandpassSolver.Solve(spectralData, 0.083);
    }
}
