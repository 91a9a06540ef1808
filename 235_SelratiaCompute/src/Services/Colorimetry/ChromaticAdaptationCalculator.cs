/*
 * Moves CIE coordinates from one illuminant/observer to another. The sample and both white points
 * are mapped through M, each component is scaled by the ratio of target white to source white, and
 * the result is mapped back through M1. The public overload looks up both lights, and the private
 * overload does the arithmetic on XYZ.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Abstractions.Common.Colorimetry;
using Abstractions.Common.Colorimetry.Interfaces;
using Abstractions.Enums;
using Selratia.Compute.Entities;

public class ChromaticAdaptationCalculator : IChromaticAdaptationCalculator
{
    // $$M = \begin{bmatrix}
    // 0.7328 & 0.4296 & -0.1624 \\
    // -0.7036 & 1.6975 & 0.0061 \\
    // 0.0030 & 0.0136 & 0.9834
    // \end{bmatrix}$$
    private static readonly double[][] M = [
            [0.7328, 0.4296, -0.1624],
            [-0.7036, 1.6975, 0.0061],
            [0.0030, 0.0136, 0.9834]
        ];

    // $$M^{-1} = \begin{bmatrix}
    // 1.0961 & -0.2789 & 0.1827 \\
    // 0.4544 & 0.4735 & 0.0721 \\
    // -0.0096 & -0.0057 & 1.0153
    // \end{bmatrix}$$
    private static readonly double[][] M1 = [
            [1.096124, -0.278869, 0.182745],
            [0.454369, 0.473533, 0.072098],
            [-0.009628, -0.005698, 1.015326]
        ];

    /// <summary>
    /// The source illuminant/observer comes from the input coordinates and the target from the
    /// argument. Both whites use bandpass-corrected light, and the adapted XYZ is rebuilt into a
    /// full coordinate set for the target.
    /// </summary>
    public CieCoordinatesDto FullChromaticAdaptation(CieCoordinatesDto colorCieCoordinateFrom, IlluminantObserver illuminantObserverToForced)
    {
        Light lightFrom = LightFactory.GetInstance(colorCieCoordinateFrom.IlluminantObserver, BandpassCorrectedState.Corrected);
        Light lightTo = LightFactory.GetInstance(illuminantObserverToForced, BandpassCorrectedState.Corrected);

        double[] xyz2 = FullChromaticAdaptation(colorCieCoordinateFrom, lightFrom, lightTo);

        CieCoordinateCalculator cieCoordinateCalculator = new CieCoordinateCalculator();

        return cieCoordinateCalculator.CalculateFromXYZ(xyz2[0], xyz2[1], xyz2[2], illuminantObserverToForced);
    }

    private static double[] FullChromaticAdaptation(IHasXYZxy colorCoordinateFrom, Light lightFrom, Light lightTo)
    {
        double[] xyzFrom = new double[] { colorCoordinateFrom.X, colorCoordinateFrom.Y, colorCoordinateFrom.Z };
        double[] xyzTo = lightTo.Norm;
        double[] xyzFromLight = lightFrom.Norm;

        double[] v = new double[3];
        double[] vFrom = new double[3];
        double[] vTo = new double[3];

        double[] vFrom2 = new double[3];

        MxV(M, xyzFrom, v);
        MxV(M, xyzFromLight, vFrom);
        MxV(M, xyzTo, vTo);

        // Each response component is multiplied by target white over source white, so the source
        // white maps exactly onto the target white. A zero source component gives infinity or NaN.
        v[0] *= vTo[0] / vFrom[0];
        v[1] *= vTo[1] / vFrom[1];
        v[2] *= vTo[2] / vFrom[2];

        MxV(M1, v, vFrom2);

        return vFrom2;
    }

    /// <summary>
    /// Writes matrix times vector into vVector, zeroing each entry first. vVector must therefore be
    /// a different array from xVector. Only the first three rows and columns are used.
    /// </summary>
    private static void MxV(double[][] matrix, double[] xVector, double[] vVector)
    {
        int r;
        int c;

        for (r = 0; r < 3; r++)
        {
            vVector[r] = 0.0;
            for (c = 0; c < 3; c++)
            {
                vVector[r] += matrix[r][c] * xVector[c];
            }
        }
    }
}
