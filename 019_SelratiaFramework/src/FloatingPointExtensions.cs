using System;
using System.Globalization;

namespace Selratia.Framework
{
    /// <summary>
    /// Tolerance-based comparisons for float, double and decimal, plus helpers that turn NaN and
    /// infinity into values a SQL Server column accepts, and culture-neutral parsing.
    /// </summary>
    public static class FloatingPointExtensions
    {
        private const float Factor = 100f;

        /// <summary>
        /// Used by every overload without an explicit Epsilon. Factor 100 gives tolerances of 1e-5
        /// for float, 1e-13 for double and 1e-26 for decimal.
        /// </summary>
        private static readonly Epsilon DefaultEpsilon = new Epsilon(100);

        /// <summary>
        /// Holds one absolute tolerance per numeric type, all scaled by the same factor. The
        /// tolerance does not grow with the size of the operands.
        /// </summary>
        public class Epsilon
        {
            private readonly decimal toleranceDecimal;
            private readonly double toleranceDouble;
            private readonly float toleranceFloat;

            public Epsilon(double factor)
            {
                // Base values sit near each type's precision: 1e-7 for float, 1e-15 for double,
                // and 1e-28, the smallest decimal step, for decimal. Factor 100 gives 1e-5, 1e-13
                // and 1e-26.
                toleranceFloat = (float)1E-07 * (float)factor;
                toleranceDouble = 1E-15 * factor;
                toleranceDecimal = 0.0000000000000000000000000001M * (decimal)factor;
            }

            internal bool IsEqual(float a, float b)
            {
                // Strictly less than, so a difference exactly equal to the tolerance counts as not
                // equal.
                return Math.Abs(a - b) < toleranceFloat;
            }

            internal bool IsEqual(double a, double b)
            {
                // A NaN on either side makes the difference NaN and the comparison false, so NaN
                // never equals anything, not even itself.
                return Math.Abs(a - b) < toleranceDouble;
            }

            internal bool IsEqual(double? a, double b)
            {
                // A missing value is never equal to anything, because b cannot be null.
                if (!a.HasValue)
                    return false;
                return Math.Abs(a.Value - b) < toleranceDouble;
            }

            internal bool IsEqual(decimal a, decimal b)
            {
                return Math.Abs(a - b) < toleranceDecimal;
            }

            internal bool IsNotEqual(float a, float b)
            {
                // Written as the negation of the equality test so that NaN operands count as not
                // equal.
                return !(Math.Abs(a - b) < toleranceFloat);
            }

            internal bool IsNotEqual(double a, double b)
            {
                return !(Math.Abs(a - b) < toleranceDouble);
            }

            internal bool IsNotEqual(decimal a, decimal b)
            {
                // Decimal has no NaN, so >= is the exact complement of the equality test.
                return Math.Abs(a - b) >= toleranceDecimal;
            }
        }

        public static bool Equal(this float a, float b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b);
        }

        public static bool Equal(this float a, float b)
        {
            return Equal(a, b, DefaultEpsilon);
        }

        public static bool LessOrEqual(this float a, float b, Epsilon epsilon)
        {
            // Values within tolerance count as equal, so a may exceed b by less than the tolerance
            // and still pass.
            return epsilon.IsEqual(a, b) || a < b;
        }

        public static bool LessOrEqual(this float a, float b)
        {
            return LessOrEqual(a, b, DefaultEpsilon) || a < b;
        }

        public static bool GreaterOrEqual(this float a, float b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b) || a > b;
        }


        public static bool GreaterOrEqual(this float a, float b)
        {
            return GreaterOrEqual(a, b, DefaultEpsilon) || a > b;
        }

        public static bool NotEqual(this float a, float b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b);
        }

        public static bool NotEqual(this float a, float b)
        {
            return NotEqual(a, b, DefaultEpsilon);
        }

        public static bool LessThan(this float a, float b, Epsilon epsilon)
        {
            // A difference inside the tolerance counts as equality, so a must be below b by at
            // least the tolerance. With the default tolerance, 1.0 is not less than
            // 1.00000000000005.
            return epsilon.IsNotEqual(a, b) && a < b;
        }

        public static bool LessThan(this float a, float b)
        {
            return LessThan(a, b, DefaultEpsilon) && a < b;
        }

        public static bool GreaterThan(this float a, float b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b) && a > b;
        }

        public static bool GreaterThan(this float a, float b)
        {
            return GreaterThan(a, b, DefaultEpsilon) && a > b;
        }

        public static bool Equal(this double a, double b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b);
        }

        public static bool Equal(this double a, double b)
        {
            return Equal(a, b, DefaultEpsilon);
        }

        /// <summary>
        /// A null on the left is never equal. There are no nullable overloads of the ordering
        /// comparisons.
        /// </summary>
        public static bool Equal(this double? a, double b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b);
        }

        public static bool Equal(this double? a, double b)
        {
            return Equal(a, b, DefaultEpsilon);
        }

        public static bool LessOrEqual(this double a, double b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b) || a < b;
        }

        public static bool LessOrEqual(this double a, double b)
        {
            return LessOrEqual(a, b, DefaultEpsilon) || a < b;
        }

        public static bool GreaterOrEqual(this double a, double b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b) || a > b;
        }


        public static bool GreaterOrEqual(this double a, double b)
        {
            return GreaterOrEqual(a, b, DefaultEpsilon) || a > b;
        }

        public static bool NotEqual(this double a, double b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b);
        }

        public static bool NotEqual(this double a, double b)
        {
            return NotEqual(a, b, DefaultEpsilon);
        }

        public static bool LessThan(this double a, double b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b) && a < b;
        }

        public static bool LessThan(this double a, double b)
        {
            return LessThan(a, b, DefaultEpsilon) && a < b;
        }

        public static bool GreaterThan(this double a, double b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b) && a > b;
        }

        public static bool GreaterThan(this double a, double b)
        {
            return GreaterThan(a, b, DefaultEpsilon) && a > b;
        }

        public static bool Equal(this decimal a, decimal b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b);
        }

        public static bool Equal(this decimal a, decimal b)
        {
            return Equal(a, b, DefaultEpsilon);
        }

        public static bool LessOrEqual(this decimal a, decimal b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b) || a < b;
        }

        public static bool LessOrEqual(this decimal a, decimal b)
        {
            return LessOrEqual(a, b, DefaultEpsilon) || a < b;
        }

        public static bool GreaterOrEqual(this decimal a, decimal b, Epsilon epsilon)
        {
            return epsilon.IsEqual(a, b) || a > b;
        }


        public static bool GreaterOrEqual(this decimal a, decimal b)
        {
            return GreaterOrEqual(a, b, DefaultEpsilon) || a > b;
        }

        public static bool NotEqual(this decimal a, decimal b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b);
        }

        public static bool NotEqual(this decimal a, decimal b)
        {
            return NotEqual(a, b, DefaultEpsilon);
        }

        public static bool LessThan(this decimal a, decimal b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b) && a < b;
        }

        public static bool LessThan(this decimal a, decimal b)
        {
            return LessThan(a, b, DefaultEpsilon) && a < b;
        }

        public static bool GreaterThan(this decimal a, decimal b, Epsilon epsilon)
        {
            return epsilon.IsNotEqual(a, b) && a > b;
        }

        public static bool GreaterThan(this decimal a, decimal b)
        {
            return GreaterThan(a, b, DefaultEpsilon) && a > b;
        }

        /// <summary>
        ///     Use this method if you intend to store the value in a field in SQL Server.
        ///     This will filter out "Not a Number" and "Infinity" values which would inevitable
        ///     cause an exception if you try storing them. Another option would be to use ".GetSqlCompatibleValue()"
        ///     but this one is more human readable. This extension is null-safe (will work on null
        ///     instances), so you could chain it after other extension methods.
        /// </summary>
        /// <param name="d">Double value to check</param>
        public static double? GetNullIfNaNOrInfinity(this double? d)
        {
            if (!d.HasValue)
                return null;
            // Delegates to the non-nullable overload, so NaN and infinity become null here as
            // well.
            return d.GetValueOrDefault().GetSqlCompatibleValue();
        }

        /// <summary>
        ///     Use this method if you intend to store the value in a field in SQL Server.
        ///     This will filter out "Not a Number" and "Infinity" values which would inevitable
        ///     cause an exception if you try storing them. Another option would be to use ".GetSqlCompatibleValue()"
        ///     but this one is more human readable.
        /// </summary>
        /// <param name="d">Double value to check</param>
        public static double? GetNullIfNaNOrInfinity(this double d)
        {
            return d.GetSqlCompatibleValue();
        }

        /// <summary>
        ///     Use this method if you intend to store the value in a field in SQL Server.
        ///     This will filter out "Not a Number" and "Infinity" values which would inevitable
        ///     cause an exception if you try storing them. This extension is null-safe (will work on null
        ///     instances), so you could chain it after other extension methods.
        /// </summary>
        /// <param name="d">Double value to check</param>
        public static double? GetSqlCompatibleValue(this double? d)
        {
            if (!d.HasValue)
                return null;
            return d.GetValueOrDefault().GetSqlCompatibleValue();
        }

        /// <summary>
        ///     Use this method if you intend to store the value in a field in SQL Server.
        ///     This will filter out "Not a Number" and "Infinity" values which would inevitable
        ///     cause an exception if you try storing them.
        /// </summary>
        /// <param name="d">Double value to check</param>
        public static double? GetSqlCompatibleValue(this double d)
        {
            // NaN and both infinities map to null. Every finite value passes through unchanged.
            if (double.IsNaN(d) || double.IsInfinity(d))
                return null;
            return d;
        }

        /// <summary>
        ///     Use this method if you intend to store the value in a field in SQL Server.
        ///     This will replace "Not a Number" and "Infinity" values, which would inevitable
        ///     cause an exception if you try storing them, with 0.
        /// </summary>
        /// <param name="d">Double value to check</param>
        public static double GetSqlCompatibleNonNullValue(this double d)
        {
            // Substitutes 0 instead of null, so afterwards a rejected value cannot be told apart
            // from a real zero.
            if (double.IsNaN(d) || double.IsInfinity(d))
                return 0.0;
            return d;
        }

        public static bool TryParseInvariant(this string str, out double val)
        {
            // NumberStyles.Any accepts whitespace, signs, parentheses for negatives, exponents and
            // ',' as a group separator. Whatever the thread culture, "1,000.5" gives 1000.5. In
            // current .NET, text beyond the double range parses to infinity rather than failing.
            return double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
        }

        public static void TryParseInvariant(this string str, out double? val)
        {
            double num;
            // This overload returns nothing, so a failed parse shows only as null.
            val = double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out num) ? num : null;
        }

        public static bool TryParseInvariant(this string str, out decimal val)
        {
            // Text outside the decimal range returns false with 0.
            return decimal.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
        }

        public static void TryParseInvariant(this string str, out decimal? val)
        {
            decimal num;
            val = decimal.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out num) ? num : null;
        }
    }
}
