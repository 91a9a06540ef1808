/*
 * Converts CIELAB lightness and b into an angle in degrees, and returns NaN for any
 * illuminant/observer other than D65Ten.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;

namespace Selratia.Compute.Services.Colorimetry;

public class IndividualTypeAngleCalculator : IIndividualTypeAngleCalculator
{
    public double Calculate(IHasLabCh labCh)
    {
        if (labCh.IlluminantObserver != IlluminantObserver.D65Ten)
        {
            return double.NaN;
        }

        // Example: L=60, b=10 gives atan(1) = 45°. Results lie within ±90°.
        return Math.Atan((labCh.L - 50.0) / labCh.b) * 180d / Math.PI;
    }
}
