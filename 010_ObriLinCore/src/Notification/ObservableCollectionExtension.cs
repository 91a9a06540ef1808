/*
 * Turns standard CollectionChanged events into calls of an AdvancedCollectionChangedEventHandler
 * with index lists built per action. RegisterOnChange subscribes a wrapper delegate and returns
 * it; that exact delegate must be handed to UnregisterOnChange to detach the handler again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ObriLin.Core.Properties;

namespace ObriLin.Core.Notification;

/// <summary>
/// Provides functionality to receive a superset for the events triggered by an <see cref="INotifyCollectionChanged"/>-object.<br />
/// The parameters for OnChange events of the supersed are different to the standard event.
/// </summary>
internal static class ObservableCollectionExtension
{
    internal static NotifyCollectionChangedEventHandler RegisterOnChange(this INotifyCollectionChanged collection, AdvancedCollectionChangedEventHandler handler, bool doStoreHandler = true)
    {
        System.Action<object, NotifyCollectionChangedEventArgs> internalAction = (sender, e) =>
        {
            // Handle action taken
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                IList<Int32> indexes = new List<Int32>();
                for (Int32 i = 0; i < e.NewItems.Count; i++)
                {
                    // Added items get consecutive indexes from NewStartingIndex; two items added
                    // at 5 give [5, 6].
                    indexes.Add(e.NewStartingIndex + i);
                }

                handler(AdvancedCollectionChangedArguments.CreateArgumentsForAdd(e.NewItems, indexes));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                IList<Int32> indexes = new List<Int32>();
                // Only the starting index is reported, even when OldItems holds several removed
                // items.
                indexes.Add(e.OldStartingIndex);

                handler(AdvancedCollectionChangedArguments.CreateArgumentsForDelete(e.OldItems, indexes));
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                IList<Int32> indexes = new List<Int32>();
                indexes.Add(e.NewStartingIndex);

                // A replace of more than one item throws before the handler is called, so nothing
                // is reported for it.
                if (e.NewItems.Count > 1)
                    throw new NotImplementedException("Unexpected behaviour of an ObservableCollection! Multiple items where added at once!");

                handler(AdvancedCollectionChangedArguments.CreateArgumentsForReplace(e.NewItems, e.OldItems, indexes));
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                handler(AdvancedCollectionChangedArguments.CreateArgumentsForClear());
            }
            else if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // A move is reported as a delete at the old index followed by an add at the new
                // index, so the handler sees the item leave before it is reinserted.
                IList<Int32> indexes = new List<Int32>();
                indexes.Add(e.NewStartingIndex);

                IList<Int32> delIndexes = new List<Int32>();
                delIndexes.Add(e.OldStartingIndex);

                handler(AdvancedCollectionChangedArguments.CreateArgumentsForDelete(e.OldItems, delIndexes));
                handler(AdvancedCollectionChangedArguments.CreateArgumentsForAdd(e.NewItems, indexes));
            }
            else
            {
                throw new NotImplementedException("Further support for ObservableCollection has not been implemented yet.");
            }
        };

        // Each registration creates a new delegate, so registering the same handler twice
        // subscribes it twice and needs two separate unregistrations.
        NotifyCollectionChangedEventHandler retVal = (sender, e) =>
        {
            internalAction(sender, e);
        };

        collection.CollectionChanged += retVal;
        return retVal;
    }

    internal static void UnregisterOnChange(this INotifyCollectionChanged collection, NotifyCollectionChangedEventHandler handler)
    {
        // Removing a delegate other than the one returned by RegisterOnChange leaves the
        // subscription in place.
        collection.CollectionChanged -= handler;
    }
}
