/*
 * Converts CIELAB coordinates to DIN99-style values, with weighting factors kC and kE.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class Din99CoordinateCalculator : IDin99CoordinateCalculator
{
    public LabChDto Din99LabChFromCieLabCh(IHasLabCh coordinates, double kC, double kE)
    {
        var l = coordinates.L;
        var a = coordinates.a;
        var b = coordinates.b;

        // Rotates a and b by 16° and compresses the second axis to 70 percent before taking polar
        // form.
        var x = Math.Cos(Math.PI / 180 * 16) * a + Math.Sin(Math.PI / 180 * 16) * b;
        var y = 0.7 * (-Math.Sin(Math.PI / 180 * 16) * a + Math.Cos(Math.PI / 180 * 16) * b);

        var c = Math.Sqrt(x * x + y * y);
        var h = Math.Atan2(y, x);

        // l99 is a log-compressed chroma; it scales a99 and b99 around the angle h.
        var l99 = Math.Log(1 + 0.045 * c) / (0.045 * kC * kE);
        var h99 = h * 180 / Math.PI;
        h99 = ColorimetryCommon.MakeAnglePositive(h99);

        var a99 = l99 * Math.Cos(h);
        var b99 = l99 * Math.Sin(h);

        var l99ToReturn = 105.509 * Math.Log(1 + 0.0158 * l) * kE;

        return new LabChDto(l99ToReturn, a99, b99, l99, h99, coordinates.IlluminantObserver);
    }
}
