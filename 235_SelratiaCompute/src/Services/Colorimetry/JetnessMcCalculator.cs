/*
 * Computes Mc as 100·(log10(xn/X) − log10(zn/Z) + log10(yn/Y)) against fixed reference values. A
 * zero X, Y or Z gives an infinite result, and a negative one gives NaN.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
/// Calculates the color jetness coordinate Mc
/// </summary>
public class JetnessMcCalculator : IJetnessMcCalculator
{
    private const double xn = 94.81;

    private const double yn = 100.00;

    private const double zn = 107.34;

    public double Calculate(IHasXYZxy xyz)
    {
        return yn * (Math.Log10(xn / xyz.X) - Math.Log10(zn / xyz.Z) + Math.Log10(yn / xyz.Y));
    }
}
