using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.Collections;

public static class CollectionHelper
{
    public static IEnumerable<IEnumerable<T>> DivideInto<T>(IEnumerable<T> list, int chunkSize)
    {
        var i = 0;
        return list.GroupBy(x => i++ / chunkSize).ToArray();

    }
}
