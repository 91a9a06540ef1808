/*
 * Turns user search text into a SQL LIKE pattern. It puts % and _ in brackets, maps ? and * to
 * wildcards unless the text is quoted, and doubles single quotes. For an exact match it removes
 * the outer quotes.
 */
using System.Text;

namespace Selratia.Framework.SearchUtils
{
    public static class Preparation
    {
        /// <returns>null if the string is null or empty</returns>
        public static string PrepareSearchString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            var sb = new StringBuilder(str);

            sb.Replace("%", "[%]");
            sb.Replace("_", "[_]");

            // Length > 1 keeps a single quote character from counting as quoted text.
            bool useExactMatch = str.Length > 1 && str.StartsWith("\"") && str.EndsWith("\"");

            if (!useExactMatch)
            {
                sb.Replace('?', '_');
                sb.Replace('*', '%');
            }

            sb.Replace("'", "''");

            if (useExactMatch)
            {
                // trim ""
                return sb.ToString(1, sb.Length - 2);
            }

            return sb.ToString();
        }
    }
}
