/*
 * Rounds and formats quantities to three decimals, the precision used by the Lanletix line format.
 */
using System;
using System.Globalization;

namespace ExternalRecipe.Lanletix.Adapter
{
    internal static class NumberFormatHelper
    {
        internal static string GetCultureInvariantFormattedString(double value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.000}", value);
        }

        internal static double GetRoundedValue(double value)
        {
            // Default midpoint mode rounds exact halves to the even digit.
            return Math.Round(value, 3);
        }
    }
}
