/*
 * Joins the text of each warning, each followed by a newline, into one string; an empty sequence
 * gives an empty string.
 */
using System.Collections.Generic;

namespace Selratia.Domain;

public static class ColibriWarningExtensions
{
    public static string ToString(this IEnumerable<ColibriWarning> colibriWarnings)
    {
        var queue = new Queue<string>();

        foreach (var colibriWarning in colibriWarnings)
        {
            queue.Enqueue(colibriWarning.ToString());
            queue.Enqueue("\n");
        }

        return string.Concat(queue);
    }
}
