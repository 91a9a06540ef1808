/*
 * Measures contrast as the plain CIELAB colour difference between a colour over white and the same
 * colour over black, using the injected DeltaE calculator.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public class ContrastCalculator(IDeltaECalculator deltaECalculator) : IContrastCalculator
{
    public double Calculate(IHasLabCh overWhite, IHasLabCh overBlack)
    {
        if (overWhite != null && overBlack != null)
        {
            return deltaECalculator.Calculate(overWhite, overBlack).DeltaE;
        }

        // If either input is null, the result is NaN rather than an exception.
        return double.NaN;
    }
}
