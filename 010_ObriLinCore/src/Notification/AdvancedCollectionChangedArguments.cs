using System.Collections;
using System.Collections.Generic;

namespace ObriLin.Core.Notification
{
    /// <summary>
    /// Holds information describing how a collection has been changed
    /// </summary>
    public class AdvancedCollectionChangedArguments
    {
        /// <summary>
        /// Represents the change that has been made to the collection
        /// </summary>
        public AdvancedCollectionChangedAction Action { get; private set; }

        /// <summary>
        /// Contains the new items in the collections
        /// </summary>
        public IList NewElements;

        /// <summary>
        /// Contains the old items of the collection
        /// </summary>
        public IList OldElements;

        /// <summary>
        /// The indexes of the items affected by the change
        /// </summary>
        public IList<int> Indexes;

        /// <summary>
        /// Private constructor because use is forced to use a factory method
        /// </summary>
        private AdvancedCollectionChangedArguments()
        {
        }

        /// <summary>
        /// In some scenarios, the values of OldElements or OldValues are not properly set
        /// because it's not really possible to know the exact previous state of the collection
        /// The need is mainly encountered when using a ObservableCollection that has been bound
        /// to a MultiBindable collection, where the observable collection is in charge to notify
        /// the changes into the bound collection. 
        /// </summary>
        /// <param name="oldElements">The old elements of the collection</param>
        public void ManuallySetOldElements(IList oldElements)
        {
            // OldElements is replaced whatever the Action is, including Add, where it starts as
            // null. The list is stored by reference, so later changes by the caller show through.
            OldElements = oldElements;
        }

        /// <summary>
        /// OldElements is always null for Add. Both lists are kept by reference, not copied, so
        /// mutating them afterwards changes what listeners see.
        /// </summary>
        public static AdvancedCollectionChangedArguments CreateArgumentsForAdd(IList addedElements, IList<int> indexes)
        {
            return new AdvancedCollectionChangedArguments
            {
                NewElements = addedElements,
                OldElements = null,
                Indexes = indexes,
                Action = AdvancedCollectionChangedAction.Add
            };
        }

        public static AdvancedCollectionChangedArguments CreateArgumentsForReplace(IList newItems, IList oldItems, IList<int> indexes)
        {
            return new AdvancedCollectionChangedArguments
            {
                NewElements = newItems,
                OldElements = oldItems,
                Indexes = indexes,
                Action = AdvancedCollectionChangedAction.Replace
            };
        }

        /// <summary>
        /// NewElements is always null for Delete, so listeners must read the removed items from
        /// OldElements.
        /// </summary>
        public static AdvancedCollectionChangedArguments CreateArgumentsForDelete(IList deletedItems, IList<int> indexes)
        {
            return new AdvancedCollectionChangedArguments
            {
                NewElements = null,
                OldElements = deletedItems,
                Indexes = indexes,
                Action = AdvancedCollectionChangedAction.Delete
            };
        }

        /// <summary>
        /// Reset carries no element lists or indexes. NewElements, OldElements and Indexes all stay
        /// null, so consumers must check for null before enumerating.
        /// </summary>
        public static AdvancedCollectionChangedArguments CreateArgumentsForClear()
        {
            return new AdvancedCollectionChangedArguments
            {
                Action = AdvancedCollectionChangedAction.Reset
            };
        }
    }
}
