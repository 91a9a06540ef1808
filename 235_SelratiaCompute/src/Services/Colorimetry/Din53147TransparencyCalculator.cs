/*
 * Computes a transparency value using only the Y components of three measurements: over white,
 * over black and the substrate.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class Din53147TransparencyCalculator : ITransparencyCalculator
{
    public double Calculate(IHasXYZxy overWhite, IHasXYZxy overBlack, IHasXYZxy substrate)
    {
        var yWhite = overWhite.Y;
        var yBlack = overBlack.Y;
        var ySubstrate = substrate.Y;

        return TransparencyDin53147(yWhite, yBlack, ySubstrate);
    }

    private static double TransparencyDin53147(double yWhite, double yBlack, double ySubstrate)
    {
        // A substrate Y within 1e-7 of zero returns NaN. A negative product also yields NaN from
        // Math.Sqrt.
        return Math.Abs(ySubstrate) > 1e-7 ? Math.Sqrt((yWhite - yBlack) * (10000 / ySubstrate - yBlack)) : double.NaN;
    }
}
