using System;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Both checks report through out parameters and never throw for out-of-range loads.
/// </summary>
public static class PigmentLoadValidator
{
    /// <summary>
    /// Validates the provided pigment load with respect to the specified load range (received from color normal interpolation), and also returns the rounded pigment load.
    /// </summary>
    /// <param name="currentPigmentLoad">Optimal pigment load for a combination</param>
    /// <param name="numberOfDigitsColorimetry">Number of digits for colorimetry calculation</param>
    /// <param name="pigmentLoadLower">Lower boundary of the load interpolation</param>
    /// <param name="pigmentLoadUpper">Upper boundary of the load interpolation</param>
    /// <param name="isPigmentLoadRangeValid">False, if provided pigment load is out of range</param>
    public static void ValidatePigmentLoadRange(
        double currentPigmentLoad, int numberOfDigitsColorimetry,
        double pigmentLoadLower, double pigmentLoadUpper,
        out bool isPigmentLoadRangeValid, out double roundedPigmentLoad)
    {
        // Rounding happens before the range test, so a load just outside a bound can pass; with 2
        // digits, 1.004 rounds to 1.0 and passes an upper bound of 1.0.
        roundedPigmentLoad = Math.Round(currentPigmentLoad, numberOfDigitsColorimetry);


        // Both bounds are inclusive; if lower exceeds upper, every load fails.
        var isPigmentLoadOutOfRange = roundedPigmentLoad > pigmentLoadUpper || roundedPigmentLoad < pigmentLoadLower;
        isPigmentLoadRangeValid = !isPigmentLoadOutOfRange;
    }

    /// <summary>
    /// Validate the provided pigment load with respect to the specified fix pigment load (received from ColorNormal.fix) and calculates the deviation 
    /// </summary>
    /// <param name="currentPigmentLoad">Optimal pigment load for a combination</param>
    /// <param name="numberOfDigitsColorimetry">Number of digits for colorimetry calculation</param>
    /// <param name="pigmentLoadFix">Pigment load stored in ColorNormal.Fix</param>
    /// <param name="isPigmentLoadFixValid">False, if provided pigment load is out of range</param>
    public static void ValidatePigmentLoadFix(double currentPigmentLoad, int numberOfDigitsColorimetry,
        double pigmentLoadFix, out bool isPigmentLoadFixValid, out double deviation)
    {
        // Unlike the range check, the deviation uses the unrounded load.
        deviation = Math.Abs(currentPigmentLoad - pigmentLoadFix);
        // Tolerance is 10^-digits, e.g. 3 digits gives 0.001; a deviation exactly equal to it
        // still passes. Zero digits gives a tolerance of 1.
        var isPigmentLoadOutOfFix = deviation > Math.Pow(10, -1 * numberOfDigitsColorimetry);
        isPigmentLoadFixValid = !isPigmentLoadOutOfFix;
    }
}
