/*
 * Computes Hunter L, a, b from XYZ relative to a white point. The injected calculator then builds
 * the LabCh result for the sample's illuminant/observer.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Compute.Services.Colorimetry;

public class HunterCoordinateCalculator(
    ICieCoordinateCalculator cieCoordinateCalculator)
    : IHunterCoordinateCalculator
{
    public LabChDto SelreRelChFromXYZxy(IHasXYZxy colorCoordXYZxy, IHasXYZxy whitePoint)
    {
        const double kA = 175;
        const double kB = 70;

        var xn = whitePoint.X;
        var yn = whitePoint.Y;
        var zn = whitePoint.Z;

        // The a and b factors scale with the square root of the white point's X and Z.
        var ka = kA * Math.Sqrt(xn / 98.074);
        var kb = kB * Math.Sqrt(zn / 118.232);

        var x = colorCoordXYZxy.X;
        var y = colorCoordXYZxy.Y;
        var z = colorCoordXYZxy.Z;

        var lH = 100 * Math.Sqrt(y / yn);
        // A sample Y of 0 divides by zero here, giving infinity or NaN.
        var aH = ka * (x / xn - y / yn) / Math.Sqrt(y / yn);
        var bH = kb * (y / yn - z / zn) / Math.Sqrt(y / yn);

        return cieCoordinateCalculator.LabChFromLab(lH, aH, bH,
            colorCoordXYZxy.IlluminantObserver);
    }
}
