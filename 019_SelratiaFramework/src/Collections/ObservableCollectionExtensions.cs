/*
 * Adds ranges to any ObservableCollection and compares its contents, using only its public API.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selratia.Framework.Collections;

public static class ObservableCollectionExtensions
{

    // copied from the ImprovedObservableCollection
    public static void AddRange<T>(this ObservableCollection<T> @this, IList<T> collection)
    {
        // Each Add raises its own CollectionChanged and property events, one set per item; a null
        // collection throws.
        foreach (var c in collection)
        {
            @this.Add(c);
        }
    }

    // copied from the ImprovedObservableCollection
    public static bool ContainsSameElements<T>(this ObservableCollection<T> @this, IList<T> collection)
    {
        if (collection == null || collection.Count != @this.Count)
        {
            return false;
        }

        // Uses the same duplicate-insensitive rule as ImprovedObservableCollection: the counts
        // must be equal and every item of @this must be found in collection.
        if ((object)collection == @this)
        {
            return true;
        }
        foreach (var item in @this)
        {
            if (!collection.Contains(item))
            {
                return false;
            }
        }
        return true;
    }
}
