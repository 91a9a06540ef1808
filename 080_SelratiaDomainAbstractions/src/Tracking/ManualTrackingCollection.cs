using System;
using System.Collections.ObjectModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Abstractions.Tracking;

/// <summary>
/// This class has no real use for you, use it only if you are really sure about what you are doing
/// </summary>
public class ManualTrackingCollection<TEntity> : ImprovedObservableCollection<TEntity>  where TEntity : ITrackable{

    /// <summary>
    /// Holds removed records that still have to be deleted in storage; records still in the Added
    /// state never go in here.
    /// </summary>
    private readonly Collection<TEntity> deletedEntities = [];

    public ManualTrackingCollection(){}

    public ManualTrackingCollection(System.Collections.Generic.IList<TEntity> list) : base(list){
        // Nothing to be done here.
    }

    /// <summary>
    /// Marks every item before the list is emptied, since the items can no longer be reached once
    /// it has been cleared.
    /// </summary>
    public void DeleteAllItems() {
        for(var i = 0; i < Count; i++) {
            var item = Items[i];
            SetDeleted(item);
        }

        // Uses the base clear, because the public Clear is overridden to throw.
        ClearIKnowWhatIAmDoing();
    }

    public void DeleteItem(TEntity item){
        SetDeleted(item);
        // The state is set before removal, so the record is already marked Deleted when the
        // collection-changed handlers run.
        Remove(item);
    }

    public void DeleteItem(int index){
        // Reads the item before removing it, because the index no longer points to it afterwards.
        var item = Items[index];
        SetDeleted(item);
        RemoveAt(index);
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes a caller makes show up in the
    /// collection.
    /// </summary>
    public Collection<TEntity> GetDeletedEntities(){
        return deletedEntities;
    }

    public void ClearDeletedEntities(){
        deletedEntities.Clear();
    }

    /// <summary>
    /// This function only deletes the items in the collection, it does not trigger the manual tracking.
    /// CAREFUL: If you are not really sure about what you doing, don't use this one but 'DeleteAllItems' instead
    /// </summary>
    [Obsolete("Please use DeleteAllItems or ClearIKnowWhatIAmDoing.")]
    public new void Clear(){
        // Blocks a plain clear that would drop records without keeping them for deletion; the
        // member is hidden only, so a call made through a base type still clears.
        throw new InvalidOperationException("Please use 'DeleteAllItems' or 'ClearIKnowWhatIAmDoing'.");
    }

    /// <summary>
    /// Has no real purpose for most cases. Only use if you are really sure about what you are doing.
    /// </summary>
    public void ClearIKnowWhatIAmDoing(){
        base.ClearItems();
    }

    /// <summary>
    /// Creates the information needed to populate the DeletedEntities list. This should be analog to the behaviour of change tracking collection.
    /// </summary>
    private void DeleteItemHandling(TEntity item, TrackingState originalTrackingState){
        // Added records were never stored, so there is nothing to delete; the Contains check stops
        // the same record being listed twice.
        if(originalTrackingState != TrackingState.Added && !deletedEntities.Contains(item)){
            deletedEntities.Add(item);
        }
    }

    private void SetDeleted(TEntity item) {
        ArgumentNullException.ThrowIfNull(item);

        // The state is read before it is changed, because the decision below depends on the state
        // the record had before this call.
        var originalTrackingState = item.TrackingState;
        // Records in the Added state keep their state and simply drop out of the list.
        if(originalTrackingState != TrackingState.Added) {
            // Custom delete logic takes precedence over simply setting the state.
            if(item is IDeletable instance) {
                instance.SetTrackingStateToDeleted();
            } else {
                item.TrackingState = TrackingState.Deleted;
            }
        }

        DeleteItemHandling(item, originalTrackingState);
    }
}
