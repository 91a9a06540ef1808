// Stand-in written for this project for DevExpress (DevExpress.Utils.Extensions): the collection
// helper the parts call.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils.Extensions;

public static class EnumerableExtensions
{
    /// <summary>Runs the action on each item, in order.</summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }
}
