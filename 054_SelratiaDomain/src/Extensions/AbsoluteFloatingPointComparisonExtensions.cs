namespace Selratia.Domain.Extensions
{
    /// <summary>
    /// https://www.aivosto.com/vbtips/float-equal.html
    /// </summary>
    public static class AbsoluteFloatingPointComparisonExtensions
    {
        /// <summary>
        /// Rounded values are assumed equal when difference is smaller than <paramref name="tolerance"/>.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns>True if values are assumed equal.</returns>
        public static bool IsRoundedEqual(this double value1, double value2, double tolerance)
        {
            // The comparison is strict: a difference exactly equal to the tolerance counts as not
            // equal, and any NaN operand gives false.
            return Math.Abs(value1 - value2) < tolerance;
        }
    }
}
