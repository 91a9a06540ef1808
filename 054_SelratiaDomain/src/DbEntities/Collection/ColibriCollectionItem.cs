using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.DbEntities.Collection
{
    /// <summary>
    /// An item of a <see cref="ColibriCollection"/>.
    /// </summary>
    public class ColibriCollectionItem : ModelBase, ICloneableEntity, ICloneableDetailEntity, IDeletable
    {
        /// <summary>
        /// Id of the item this entry refers to; persisted through SetValuePersistent, so assigning
        /// it changes the entity's tracked persistent state.
        /// </summary>
        private Guid itemOid;

        [ModelPropertyAttribute(PropertyAlias = "ItOi")]
        public Guid ItemOid
        {
            get { return itemOid; }
            set { SetValuePersistent(ref itemOid, value, "ItemOid"); }
        }

        private Guid colibriCollectionOid;

        [ModelPropertyAttribute(PropertyAlias = "CoCoOi")]
        public Guid ColibriCollectionOid
        {
            get { return colibriCollectionOid; }
            set { SetValuePersistent(ref colibriCollectionOid, value, "ColibriCollectionOid"); }
        }

        private string name = string.Empty;

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value, "Name"); }
        }

        private string colorPreview;
        /// <summary>
        /// Gets or sets the color preview.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "CoPr")]
        public string ColorPreview
        {
            get { return colorPreview; }
            set { SetValuePersistent(ref colorPreview, value, "ColorPreview"); }
        }

        private SelratiaCollectionItemTypeEnum itemType;

        /// <summary>
        /// Gets or sets the type of this item.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "ItTy")]
        public virtual SelratiaCollectionItemTypeEnum ItemType
        {
            get { return itemType; }
            set { SetValuePersistent(ref itemType, value, "ItemType"); }
        }

        /// <summary>
        /// Gets the collection item type of this item.
        /// </summary>
        [TransientAttribute(PropertyAlias = "CoCoItTy")]
        public virtual SelratiaCollectionItemType SelratiaCollectionItemType
        {
            // Derived from ItemType on every read and never stored, so it always matches the
            // persisted enum value.
            get { return SelratiaCollectionItemType.FromEnum(this.ItemType); }
        }

        private string path;

        /// <summary>
        /// Gets or sets the item`s path.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "Pa")]
        public string Path
        {
            get { return path; }
            set { SetValuePersistent(ref path, value, "Path"); }
        }

        private string info;

        /// <summary>
        /// Gets or sets an item`s info.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "In")]
        public virtual string Info
        {
            get { return info; }
            set { SetValuePersistent(ref info, value, "Info"); }
        }

        private ColibriCollection colibriCollection;

        /// <summary>
        /// Plain SetValue, unlike the Oid property, so SetColibriCollection must be used when the
        /// foreign key has to follow the reference.
        /// </summary>
        [ReverseNavigationPropertyAttribute(PropertyAlias = "CoCo")]
        public ColibriCollection ColibriCollection
        {
            get
            {
                return colibriCollection;
            }

            set
            {
                SetValue(ref colibriCollection, value, "ColibriCollection");
            }
        }

        /// <summary>
        /// Sets the collection, incl. backreference
        /// </summary>
        /// <param name="newColibriCollection"></param>
        public void SetColibriCollection(ColibriCollection newColibriCollection)
        {
            // A null collection clears the reference but leaves ColibriCollectionOid at its
            // previous value.
            this.ColibriCollection = newColibriCollection;

            if (newColibriCollection != null)
            {
                // Copies the parent's Oid as it is now; if the parent later gets a new Oid, this
                // must be called again or the key goes stale.
                this.ColibriCollectionOid = newColibriCollection.Oid;
            }
        }

        /// <summary>
        /// Creates new guids for this item
        /// </summary>
        /// <param name="setTrackingStateAdded"></param>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // Only this item's Oid is replaced; ColibriCollectionOid and the navigation reference
            // stay as they were.
            Oid = SequentialGuidCreator.NewGuid();
            // When false, the new Oid is assigned without marking the entity Added, leaving the
            // tracking state to the caller.
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        /// <summary>
        /// Uncouples collection items for export.
        /// </summary>
        public void UncoupleItemsForExport()
        {

        }

        /// <summary>
        /// Only flags the entity; nothing is removed from its collection here.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            this.TrackingState = TrackingState.Deleted;
        }
    }
}
