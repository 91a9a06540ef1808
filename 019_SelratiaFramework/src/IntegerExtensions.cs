/*
 * Parses a string as an int using invariant culture and NumberStyles.Any, either reporting success
 * as a bool or yielding null on failure.
 */
using System.Globalization;

namespace Selratia.Framework
{
    public static class IntegerExtensions
    {
        public static bool TryParseInvariant(this string str, out int val)
        {
            return int.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
        }

        public static void TryParseInvariant(this string str, out int? val)
        {
            int num;
            val = int.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out num) ? num : null;
        }
    }
}
