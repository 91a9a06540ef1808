/*
 * Truncates a string to its first max characters, returning the same instance when it is already
 * short enough.
 */
namespace Selvera.Evaluation.Common.Extensions;

public static class StringExtensions
{
    public static string LimitLength(this string s, int max)
    {
        if (s.Length > max)
        {
            return s[..max];
        }

        return s;
    }
}
