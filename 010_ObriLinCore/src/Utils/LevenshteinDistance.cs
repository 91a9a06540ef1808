/*
 * Measures how different two strings are as the fewest single-character insertions, deletions and
 * substitutions needed to turn one into the other. TryFindSimilarName uses it to pick the closest
 * candidate name.
 */
using System;
using System.Linq;

namespace ObriLin.Core.Utils
{
    public static class LevenshteinDistance
    {
        /// <summary>
        /// Compute the distance between two strings.
        /// </summary>
        public static int Compute(string s, string t)
        {
            // null and empty are treated alike, so the distance is simply the other string's
            // length.
            if (string.IsNullOrEmpty(s)) {
                if (string.IsNullOrEmpty(t))
                    return 0;
                return t.Length;
            }

            if (string.IsNullOrEmpty(t)) {
                return s.Length;
            }

            int n = s.Length;
            int m = t.Length;
            // d[i, j] holds the distance between the first i characters of s and the first j
            // characters of t.
            int[,] d = new int[n + 1, m + 1];

            // initialize the top and left of the table to 0, 1, 2, ...
            for (int i = 0; i <= n; d[i, 0] = i++);
            for (int j = 1; j <= m; d[0, j] = j++);

            for (int i = 1; i <= n; i++) {
                for (int j = 1; j <= m; j++) {
                    int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;
                    int min1 = d[i - 1, j] + 1;
                    int min2 = d[i, j - 1] + 1;
                    int min3 = d[i - 1, j - 1] + cost;
                    // Deletion, insertion or substitution, with substitution free when the
                    // characters match; for example, "kitten" and "sitting" end at 3.
                    d[i, j] = Math.Min(Math.Min(min1, min2), min3);
                }
            }
            return d[n, m];
        }

        public static bool TryFindSimilarName(string[] names, string name, out string suggestion)
        {
            string minName = null;
            int minDistance = int.MaxValue;

            // The comparison is strict, so on a tie the earlier candidate is kept; with an empty
            // array minDistance stays int.MaxValue and the method returns false.
            foreach (var nameCandidate in names) {
                int distance = Compute(nameCandidate, name);
                if (distance < minDistance) {
                    minDistance = distance;
                    minName = nameCandidate;
                }
            }
            
            // Only candidates fewer than 6 edits away count as similar.
            if (minDistance < 6) {
                suggestion = minName;
                return true;
            }
            suggestion = null;
            return false;
        }
    }
}
