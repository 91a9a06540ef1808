using System;
using System.Linq;
using System.Text;

namespace Selratia.Framework.StringUtils;

public static class StringExtensions
{
    /// <summary>
    ///     Replaces the common XMl special characters
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ReplaceXmlCharacterReference(this string str)
    {
        var result = new StringBuilder(str);
        // &amp; is decoded last, so "&amp;lt;" becomes "&lt;" and not "<". A null input yields an
        // empty string.
        result.Replace("&lt;", "<");
        result.Replace("&gt;", ">");
        result.Replace("&amp;", "&");
        return result.ToString();
    }

    /// <summary>
    ///     Removes special characters from the specified string applying a white list of characters
    /// </summary>
    /// <param name="str">A string</param>
    /// <returns>A string</returns>
    /// <remarks>
    ///     Characters removed are: "~", "!", "@", "#", "$", "%", "^", "&amp;", "*", "(", ")", "+", "\\", "\n", "\r",
    ///     "'", "\"", "?", ";", "]", "[", "{", "}", "=", " "
    /// </remarks>
    public static string RemoveSpecialCharacters(this string str)
    {
        if (str == null)
        {
            return null;
        }

        var sb = new StringBuilder();
        // Keeps only ASCII letters, digits, '.' and '_', so '-' and non-ASCII letters are dropped;
        // for example "a-b c.txt" gives "abc.txt".
        foreach (var c in str)
            if (c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == '.' || c == '_')
            {
                sb.Append(c);
            }

        return sb.ToString();
    }

    /// <summary>
    /// A null source gives false, because a null int? compared with &gt;= 0 is false.
    /// </summary>
    public static bool Contains(this string source, string toCheck, StringComparison comp) => source?.IndexOf(toCheck, comp) >= 0;

    /// <summary>
    ///     Removes whitespace from the specified input string
    /// </summary>
    /// <param name="input">The input string</param>
    /// <returns>The input string without whitespace</returns>
    public static string RemoveWhitespace(this string input) => new(input.Where(c => !char.IsWhiteSpace(c)).ToArray());
}
