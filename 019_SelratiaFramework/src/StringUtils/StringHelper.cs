using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Selratia.Framework.StringUtils;

public static class StringHelper
{
    /// <summary>
    /// Removes only the first ordinal match; for example "abab".Remove("b") gives "aab". An empty
    /// toRemove leaves the string unchanged.
    /// </summary>
    public static string Remove(this string from, string toRemove)
    {
        var index = from.IndexOf(toRemove, StringComparison.Ordinal);

        if (index == -1)
        {
            return from;
        }

        return from.Remove(index, toRemove.Length);
    }

    /// <summary>
    ///     Append at beginning
    /// </summary>
    /// <param name="sb"></param>
    /// <param name="s"></param>
    public static void Prepend(this StringBuilder sb, string s)
    {
        sb.Insert(0, s);
    }

    public static int NrControlCharacters(this string s)
    {
        var characters = s.ToCharArray();
        var nr = 0;
        foreach (var c in characters)
        {
            if (char.IsControl(c))
            {
                nr++;
            }
        }

        return nr;
    }

    /// <summary>
    /// A null input returns an empty string, and a null substitute deletes the control characters.
    /// </summary>
    public static string ReplaceControlCharacters(this string s, string substitute)
    {
        if (s == null)
        {
            return "";
        }

        if (substitute == null)
        {
            substitute = "";
        }

        var characters = s.ToCharArray();
        var sb = new StringBuilder(s);
        foreach (var c in characters)
        {
            if (char.IsControl(c))
            {
                // Replace hits every occurrence at once, so a repeated control character is all
                // substituted the first time it is met.
                sb = sb.Replace(c.ToString(), substitute);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Not an extension method; CompareIgnoreWhiteSpace uses it to strip regex \s matches.
    /// </summary>
    public static string RemoveWhitespace(string s)
    {
        return Regex.Replace(s, @"\s", "");
    }

    /// <summary>
    ///     Removes all whitespaces from a string
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string RemoveWhitespaces(this string s)
    {
        return new string(s.Where(c => !char.IsWhiteSpace(c)).ToArray());
    }

    /// <summary>
    ///     Compares texts with ignore white spaces
    /// </summary>
    /// <param name="s1">first string</param>
    /// <param name="s2">second string</param>
    /// <returns>
    ///     0 if strings are same,
    ///     a negative value if first string comes first of second,
    ///     a positive value if first string goes after
    /// </returns>
    public static int CompareIgnoreWhiteSpace(string s1, string s2)
    {
        var s1NoSpaces = RemoveWhitespace(s1);
        var s2NoSpaces = RemoveWhitespace(s2);

        // Invariant culture with no options, so case still counts; for example "a b" and "ab"
        // compare equal.
        return string.Compare(s1NoSpaces, s2NoSpaces, CultureInfo.InvariantCulture, CompareOptions.None);
    }
}
