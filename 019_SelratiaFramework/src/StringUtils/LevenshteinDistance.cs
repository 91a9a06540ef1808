using System;

namespace Selratia.Framework.StringUtils;

/// <summary>
/// LevenshteinDistance class to measure the difference between two strings.
/// </summary>
public static class LevenshteinDistance
{
    /// <summary>
    /// Measures the difference between two strings.
    /// The return value is the number of operations (insertions, deletions or substitutions) required to transform the source string into the target string.
    /// </summary>
    /// <param name="s">The source string to transform</param>
    /// <param name="t">The target string of the transformation</param>
    /// <returns>The number of operations required to transform the source string into the target string</returns>
    public static int Distance(string s, string t)
    {
        var n = s.Length; //length of s
        var m = t.Length; //length of t

        if (n == 0)
        {
            //return the magnitude of the target string if the source string is empty
            return m;
        }

        if (m == 0)
        {
            //return the magnitude of the source string if the target string is empty
            return n;
        }

        // Cell [i, j] holds the distance between the first i chars of s and the first j chars of
        // t.
        var distance = new int[n + 1, m + 1];

        var i = 0;
        // First column and first row: turning a prefix into empty, or empty into a prefix, costs
        // its length.
        while (i <= n)
        {
            distance[i, 0] = i++;
        }

        var j = 0;
        while (j <= m)
        {
            distance[0, j] = j++;
        }

        for (var ii = 1; ii <= n; ii++)
        {
            for (var jj = 1; jj <= m; jj++)
            {
                var cost = t.Substring(jj - 1, 1) == s.Substring(ii - 1, 1) ? 0 : 1;
                // Cheapest of deletion, insertion or substitution; for example "kitten" to
                // "sitting" gives 3.
                distance[ii, jj] = Math.Min(Math.Min(distance[ii - 1, jj] + 1, distance[ii, jj - 1] + 1), distance[ii - 1, jj - 1] + cost);
            }
        }

        return distance[n, m];
    }
}
