/*
 * Derives a grey-scale difference from a colour difference and maps it to a rating from 1 to 5 in
 * half steps.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class GreyScaleIso105A04Calculator : IGreyScaleIso105A04Calculator
{
    private IDeltaECalculator deltaECalculator;

    public GreyScaleIso105A04Calculator(IDeltaECalculator deltaECalculator)
    {
        this.deltaECalculator = deltaECalculator;
    }

    public double CalculateValue(IHasLabCh target, IHasLabCh sample)
    {
        var deltaResult = deltaECalculator.Calculate(target, sample);
        // Subtracts 0.4 times the non-lightness part of ΔE, sqrt(ΔE² − ΔL²), and rounds to two
        // decimals.
        return Math.Round(deltaResult.DeltaE - 0.4 * Math.Sqrt(deltaResult.DeltaE * deltaResult.DeltaE -
                                                               deltaResult.DeltaL * deltaResult.DeltaL), 2);
    }

    public double? CalculateRating(double deltaEgs)
    {
        if (double.IsNaN(deltaEgs))
        {
            return null;
        }

        // The log formula is used first; when it gives more than 4, the linear formula takes over.
        // Example: 3.0 gives 4.51, so 5 − 0.69 = 4.31 and the rating is 4.5. An input of 0 gives
        // infinity here, then 5.
        var deltaEcs = 6.1 - 1.45 * Math.Log(deltaEgs);
        if (deltaEcs > 4)
        {
            deltaEcs = 5 - 0.23 * deltaEgs;
        }

        deltaEcs = Math.Round(deltaEcs, 2);

        if (deltaEcs < 1.25) return 1;
        if (deltaEcs < 1.74) return 1.5;
        if (deltaEcs < 2.24) return 2;
        if (deltaEcs < 2.74) return 2.5;
        if (deltaEcs < 3.24) return 3;
        if (deltaEcs < 3.74) return 3.5;
        if (deltaEcs < 4.24) return 4;
        if (deltaEcs < 4.74) return 4.5;
        return 5;
    }
}
