/*
 * Splits a sequence into consecutive chunks of chunkSize items, where the last chunk may be
 * shorter.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.Collections;

public static class CollectionHelper
{
    public static IEnumerable<IEnumerable<T>> DivideInto<T>(this IEnumerable<T> list, int chunkSize) // `this`: used by the legacy services and the persistence as an extension
    {
        var i = 0;
        // Keys run 0,0,0,1,1,1,2 for seven items with chunkSize 3, giving chunks of 3, 3 and 1;
        // ToArray runs the counter once, and chunkSize 0 throws DivideByZeroException.
        return list.GroupBy(x => i++ / chunkSize).ToArray();

    }
}
