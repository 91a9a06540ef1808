/*
 * Measures spread as the largest minus the smallest of the cyan, magenta and yellow tone value
 * increase deltas, regardless of argument order; for example, 3, 5 and 1 give 4.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

namespace Selratia.Compute.Services.Colorimetry;
public partial class MidToneSpreadCalculator : IMidToneSpreadCalculator
{
    public double CalculateAlternative(double deltaToneValueIncreaseForCyan, double deltaToneValueIncreaseForMagenta, double deltaToneValueIncreaseForYellow)
    {
        return Math.Max(
            deltaToneValueIncreaseForCyan,
            Math.Max(deltaToneValueIncreaseForMagenta, deltaToneValueIncreaseForYellow)
            ) - Math.Min(
            deltaToneValueIncreaseForCyan,
            Math.Min(deltaToneValueIncreaseForMagenta, deltaToneValueIncreaseForYellow)
            );
    }
}
