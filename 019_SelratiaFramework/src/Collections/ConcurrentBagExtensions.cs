/*
 * Adds every element of a sequence to a ConcurrentBag with one Add per element, so concurrent
 * readers may see a partly added range.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Selratia.Framework.Collections;

public static class ConcurrentBagExtensions
{
    public static void AddRange<T>(this ConcurrentBag<T> concurrentBag, IEnumerable<T> toAdd)
    {
        foreach (var element in toAdd)
        {
            concurrentBag.Add(element);
        }
    }
}
