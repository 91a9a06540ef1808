/*
 * Converts transmittance values to absorbance in place, as minus log10 of each value.
 */
using System;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.SpectrumCalc;

public class SpectrumConverter
{
    private const double EpsilonTransmissionLimitMin = 0.00001;
    private const double EpsilonTransmissionLimitMax = 1;

    public static void FromTransmittanceToAbsorbance(double[] values)
    {
        // Values are clamped to [0.00001, 1] first, so 0 gives 5, 0.1 gives 1 and anything above 1
        // gives 0. NaN stays NaN.
        for (var i= 0; i< values.Length; i++)
        {
            // Limitations to identify spectrum values
            values[i] = -Math.Log10(Math.Min(Math.Max(EpsilonTransmissionLimitMin, values[i]), EpsilonTransmissionLimitMax));
        }
    }
}
