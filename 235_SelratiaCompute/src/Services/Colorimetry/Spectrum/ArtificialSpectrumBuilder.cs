/*
 * Builds a 43-point spectrum of three flat blocks, at indices 0–13, 14–23 and 24–42. The block
 * heights h satisfy M·h = (X, Y, Z), where column j of M is the XYZ of block j at height 1,
 * measured without bandpass correction. Solving M against the three unit vectors yields its
 * inverse, and the inverse times the target coordinates gives the heights.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Numerics;

namespace Selratia.Compute.Services.Colorimetry.Spectrum;

public class ArtificialSpectrumBuilder : IArtificialSpectrumBuilder
{
    public double[] GenerateFromCoordinates(CieCoordinatesDto cieCoordinates, bool gloss)
    {
        int i, j, k;
        var xyz = new[] { new double[3], new double[3], new double[3] };
        var xyzInv = new[] { new double[3], new double[3], new double[3] };
        var oxyz = new[] { new double[3], new double[3], new double[3] };

        var spectrum = new double[43];
        var vector3 = new double[3];
        // Block j spans jump[j] up to but not including jump[j + 1], so the three blocks cover all
        // 43 points without overlap.
        int[] jump = { 0, 14, 24, 43 };
        var cieCoordinateCalculator = new CieCoordinateCalculator();

        for (j = 0; j < 3; j++)
        {
            // The spectrum is cleared on each pass so that only block j is non-zero when its XYZ
            // is taken.
            for (i = 0; i < 43; i++) spectrum[i] = 0.0;

            for (i = jump[j]; i < jump[j + 1]; i++) spectrum[i] = 1.0;

            var xyzDtoTemp = cieCoordinateCalculator.CalculateFromArray(spectrum, cieCoordinates.IlluminantObserver, BandpassCorrectedState.NotCorrected);

            xyz[0][j] = xyzDtoTemp.X;
            xyz[1][j] = xyzDtoTemp.Y;
            xyz[2][j] = xyzDtoTemp.Z;
        }

        // Column k of oxyz solves xyz·v = e_k. xyz is recopied into xyzInv before each solve, and
        // the solution is read back from vector3.
        for (k = 0; k < 3; k++)
        {
            for (j = 0; j < 3; j++)
            {
                vector3[j] = 0.0;
                for (i = 0; i < 3; i++) xyzInv[i][j] = xyz[i][j];
            }

            vector3[k] = 1.0;

            Simq.CalculateSimq(xyzInv, vector3, 3);
            for (i = 0; i < 3; i++)
                oxyz[i][k] = vector3[i];
        }

        for (j = 0; j < 3; j++)
        {
            // Row j of the inverse dotted with the target XYZ gives block j's height. Nothing
            // clamps it, so a height can come out negative.
            var temp = oxyz[j][0] * cieCoordinates.X;
            temp += oxyz[j][1] * cieCoordinates.Y;
            temp += oxyz[j][2] * cieCoordinates.Z;

            for (i = jump[j]; i < jump[j + 1]; i++) spectrum[i] = temp;
        }

        return spectrum;
    }
}
