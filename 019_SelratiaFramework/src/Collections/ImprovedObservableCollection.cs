/*
 * ObservableCollection that can add many items with a single notification. AddRange writes
 * straight into the protected Items list, then raises Count and Item[] property changes and one
 * Add collection change that covers the whole batch. ContainsSameElements compares contents
 * regardless of order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Selratia.Framework.Collections;

public class ImprovedObservableCollection<T> : ObservableCollection<T>
{
    public ImprovedObservableCollection(IEnumerable<T> enumerable)
    {
        AddRange(enumerable);
    }

    public ImprovedObservableCollection()
    {
    }

    public void AddRange(IEnumerable<T> collection)
    {
        // ToList materializes the sequence into a List, which also implements the non-generic
        // IList that the event needs.
        this.AddRange(collection.ToList());
    }

    public void AddRange(IList<T> collection)
    {
        if (collection == null)
        {
            return;
        }

        // Throws InvalidOperationException if called from inside a CollectionChanged handler while
        // other handlers are subscribed.
        CheckReentrancy();
        var startIndex = Count;
        foreach (var item in collection)
        {
            Items.Add(item);
        }
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        var changedItems = collection as System.Collections.IList;
        if (changedItems == null)
        {
            throw new ArgumentNullException(nameof(changedItems), @"collection is not a list!");
        }
        // startIndex is the old Count, so handlers learn where the batch begins; three items added
        // to a collection of five give index 5.
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, changedItems, startIndex));
    }

    public bool ContainsSameElements(IList<T> collection)
    {
        // Duplicates are not counted: {a,a,b} and {a,b,b} have equal counts, and every item of
        // this collection is found in the other, so the result is true.
        if (collection == null || collection.Count != this.Count)
        {
            return false;
        }

        if ((object)collection == this || collection.Equals(this))
        {
            return true;
        }
        foreach (var item in this)
        {
            if (!collection.Contains(item))
            {
                return false;
            }
        }
        return true;
    }
}
