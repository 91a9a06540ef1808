/*
 * Persisted collection record that holds a name, a folder link, dates, a user and a memo, plus two
 * lazily created tracked lists: its items and its product templates. Items are attached through
 * the Add methods, which also point each item back at this collection so list membership and the
 * item's parent link agree. CreateNewGuids, UncoupleItemsForExport and SetTrackingStateToDeleted
 * walk the item list and pass the same call on to each item. Re-keying, export preparation and
 * deletion therefore spread from the collection to its items, while the product template list is
 * left untouched by them.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1591

namespace Selratia.Domain.DbEntities.Collection;

/******************************************************************************
* Disclaimer: This code was auto-generated using the Entity Class Generator!  *
* Do not modify the code manually. ******************************************* */
public class ColibriCollection: ModelBase, ICloneableDetailEntity, IDeletable
{
    private string name;

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get { return this.name; }
        set { SetValuePersistent(ref this.name, value, nameof(this.Name)); }
    }

    private Guid? folderOid;

    [ModelProperty(PropertyAlias = "Fo")]
    public Guid? FolderOid
    {
        get { return this.folderOid; }
        set { SetValuePersistent(ref this.folderOid, value, nameof(this.FolderOid)); }
    }

    private DateTime? creationDate;

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime? CreationDate
    {
        get { return this.creationDate; }
        set { SetValuePersistent(ref this.creationDate, value, nameof(this.CreationDate)); }
    }

    private DateTime? modificationDate;

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get { return this.modificationDate; }
        set { SetValuePersistent(ref this.modificationDate, value, nameof(this.ModificationDate)); }
    }

    private string colibriUser;

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get { return this.colibriUser; }
        set { SetValuePersistent(ref this.colibriUser, value, nameof(this.ColibriUser)); }
    }

    private string memo;

    [ModelProperty(PropertyAlias = "Me")]
    public string Memo
    {
        get { return this.memo; }
        set { SetValuePersistent(ref this.memo, value, nameof(this.Memo)); }
    }

    /// <summary>
    /// Backing list stays null until first read; the getter below creates an empty list at that
    /// point, so callers of ColibriCollectionItems never receive null.
    /// </summary>
    private ManualTrackingCollection<ColibriCollectionItem> colibriCollectionItems;

    // ReSharper disable once InconsistentNaming
    [ModelProperty(PropertyAlias = "AbSaCoCo")]
    public virtual ManualTrackingCollection<ColibriCollectionItem> ColibriCollectionItems
    {
        get { return this.colibriCollectionItems ?? (this.colibriCollectionItems = new ManualTrackingCollection<ColibriCollectionItem>()); }
    }

    /// <summary>
    /// Created lazily in the same way as the item list; this list is marked as a reverse navigation
    /// and none of the re-keying, export or deletion methods below touch it.
    /// </summary>
    private ManualTrackingCollection<ColibriCollectionProductTemplate> colibriCollectionProductTemplate;

    // ReSharper disable once InconsistentNaming
    [ReverseNavigationProperty(PropertyAlias = "CoCoPrTe")]
    public virtual ManualTrackingCollection<ColibriCollectionProductTemplate> ColibriCollectionProductTemplate
    {
        get { return this.colibriCollectionProductTemplate ?? (this.colibriCollectionProductTemplate = new ManualTrackingCollection<ColibriCollectionProductTemplate>()); }
    }

    /// <summary>
    /// Appends the item, then sets its back-reference, so the list and the item's parent link are
    /// updated together in one call.
    /// </summary>
    public void AddColibriCollectionItem(ColibriCollectionItem newColibriCollectionItem)
    {
        this.ColibriCollectionItems.Add(newColibriCollectionItem);
        newColibriCollectionItem.SetColibriCollection(this);
    }

    /// <summary>
    /// Same as AddColibriCollectionItem but inserts at the given position and shifts later items up
    /// by one; index 0 puts the new item first.
    /// </summary>
    public void AddColibriCollectionItemAtIndex(int index, ColibriCollectionItem newColibriCollectionItem)
    {
        this.ColibriCollectionItems.Insert(index, newColibriCollectionItem);
        newColibriCollectionItem.SetColibriCollection(this);
    }

    /// <summary>
    /// Sets every item's back-reference first, then adds the whole list in one AddRange call on the
    /// ImprovedObservableCollection view of the tracked list instead of adding items one at a time.
    /// </summary>
    public void AddColibriCollectionItems(IList<ColibriCollectionItem> newColibriCollectionItems)
    {
        foreach(ColibriCollectionItem e in newColibriCollectionItems)
        {
            e.SetColibriCollection(this);
        }
        ((ImprovedObservableCollection<ColibriCollectionItem>)this.ColibriCollectionItems)
            .AddRange(newColibriCollectionItems);
    }

    /// <summary>
    /// Gives this collection a fresh Oid and recurses into each item, passing setTrackingStateAdded
    /// on so the items are re-keyed under the same rule.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        this.Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            this.TrackingState = TrackingState.Added;
        }
        if (this.ColibriCollectionItems is not null)
        {
            foreach(ColibriCollectionItem e in this.ColibriCollectionItems)
            {
                e.CreateNewGuids(setTrackingStateAdded);
                // The item's foreign key is reassigned after this.Oid has been replaced; without
                // it the item would still point at the old collection key.
                e.ColibriCollectionOid = this.Oid;
            }
        }
    }

    /// <summary>
    /// Forwards export preparation to each item; the collection's own fields stay as they are.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        if (this.ColibriCollectionItems is not null)
        {
            foreach(ColibriCollectionItem e in this.ColibriCollectionItems)
            {
                e.UncoupleItemsForExport();
            }
        }
    }

    /// <summary>
    /// Marks this record Deleted and asks each item to mark itself deleted as well, so deletion
    /// covers the items along with the collection.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        this.TrackingState = TrackingState.Deleted;
        foreach(ColibriCollectionItem e in this.ColibriCollectionItems)
        {
            e.SetTrackingStateToDeleted();
        }
    }
}
