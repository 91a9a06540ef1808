/*
 * Defines a persisted list of ingredient combinations tied to a colorant set, with two child
 * collections of ColibriCollection entries. It also defines plain transfer models that carry such
 * lists in a versioned blob. The lifecycle methods on the list walk both child collections and
 * apply the same step to each child: marking it deleted, assigning new identifiers, or reconciling
 * deleted entries around a save. The transfer models drop tracking and hold each child combination
 * as a Combi with an identifier and a list of item identifiers.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists
{
    public class IngredientCombiList : ModelBase, IRoot, INameable, IPreviewElement, IDeletableRootEntity, IModificationDate,
        Selratia.Domain.Abstractions.Interfaces.ICloneableDetailEntity
    {
        private string name;
        private Guid colorantSetOid;
        private IngredientCombiListTypeEnum listTypeEnum;
        private DateTime modificationDate;
        private ManualTrackingCollection<ColibriCollection> colorGroupCombis;
        private ManualTrackingCollection<ColibriCollection> ingredientCombis;

        [ModelProperty(PropertyAlias = "Name")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [ModelProperty(PropertyAlias = "CoSeOi")]
        public Guid ColorantSetOid
        {
            get { return colorantSetOid; }
            set { SetValuePersistent(ref colorantSetOid, value); }
        }

        [ModelProperty(PropertyAlias = "LiTyEn")]
        public IngredientCombiListTypeEnum ListTypeEnum
        {
            get { return listTypeEnum; }
            set { SetValuePersistent(ref listTypeEnum, value); }
        }

        /// <summary>
        /// Transient view over ListTypeEnum with no field of its own. The getter builds an
        /// IngredientCombiListType from the stored enum, and the setter writes back only its
        /// ListType, so the change still goes through the persistent ListTypeEnum setter.
        /// </summary>
        [Transient(PropertyAlias = "TyLi")]
        public IngredientCombiListType ListType
        {
            get { return IngredientCombiListType.FromEnum(listTypeEnum); }
            set { ListTypeEnum = value.ListType; }
        }

        [ModelProperty(PropertyAlias = "MoDa")]
        public DateTime ModificationDate
        {
            get { return modificationDate; }
            set { SetValuePersistent(ref modificationDate, value); }
        }

        [ModelProperty(PropertyAlias = "CoGrCo")]
        public ManualTrackingCollection<ColibriCollection> ColorGroupCombis
        {
            get { return colorGroupCombis ?? (colorGroupCombis = new ManualTrackingCollection<ColibriCollection>()); }
        }

        [ModelProperty(PropertyAlias = "InCo")]
        public ManualTrackingCollection<ColibriCollection> IngredientCombis
        {
            get { return ingredientCombis ?? (ingredientCombis = new ManualTrackingCollection<ColibriCollection>()); }
        }

        /// <summary>
        /// Cascades the deletion: the list itself and every child in both collections receive the
        /// Deleted state.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;

            foreach (var colorGroupCombi in ColorGroupCombis)
            {
                colorGroupCombi.SetTrackingStateToDeleted();
            }
            foreach (var ingredientCombi in IngredientCombis)
            {
                ingredientCombi.SetTrackingStateToDeleted();
            }
        }

        /// <summary>
        /// Puts the entities returned by GetDeletedEntities back into their own collections,
        /// ingredient combinations first, so they can be enumerated together with the live
        /// children.
        /// </summary>
        public void AddDeletedItems()
        {
            IngredientCombis.AddRange(IngredientCombis.GetDeletedEntities());
            ColorGroupCombis.AddRange(ColorGroupCombis.GetDeletedEntities());
        }

        /// <summary>
        /// Counterpart to AddDeletedItems: removes every entity that GetDeletedEntities reports
        /// from each collection.
        /// </summary>
        public void ClearAllDeletedItemsAfterSuccessfulSave()
        {
            foreach (var deletedItem in IngredientCombis.GetDeletedEntities())
            {
                IngredientCombis.Remove(deletedItem);
            }
            foreach (var deletedItem in ColorGroupCombis.GetDeletedEntities())
            {
                ColorGroupCombis.Remove(deletedItem);
            }
        }

        /// <summary>
        /// Gives the list a fresh sequential Oid and, when requested, the Added state. It then
        /// recurses into every child with the same flag, so a copied graph gets new identifiers
        /// throughout.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            foreach (var colorGroupCombi in ColorGroupCombis)
            {
                colorGroupCombi.CreateNewGuids(setTrackingStateAdded);
            }
            foreach (var ingredientCombi in IngredientCombis)
            {
                ingredientCombi.CreateNewGuids(setTrackingStateAdded);
            }
        }

        public void UncoupleItemsForExport()
        { }

        public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            // Stamps the current UTC time through the persistent setter, so the value does not
            // depend on the machine's time zone.
            ModificationDate = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// contains multiple IngredientCombiListDataTransferModels for the datatransfer.
    /// All these IngredientCombiListDataTransferModels are packet in the blob of the container.
    /// </summary>
    [UseBlobMigrator(typeof(DummyBlobMigrator), ConstBlobVersion)]
    public class IngredientCombiListDataTransferContainerModel : ModelBase, IHasBlobVersion
    {
        /// <summary>
        /// The same constant is passed to UseBlobMigrator above, so the version the blob reports
        /// matches the one registered with DummyBlobMigrator.
        /// </summary>
        public const int ConstBlobVersion = 1;

        private List<IngredientCombiListDataTransferModel> models;

        public List<IngredientCombiListDataTransferModel> Models
        {
            // Creates the list on first read; after null is assigned, the next read returns a new
            // empty list.
            get { return this.models ?? (this.models = new List<IngredientCombiListDataTransferModel>()); }
            set { this.models = value; }
        }

        public int BlobVersion => ConstBlobVersion;
    }

    /// <summary>
    /// A datatransfer model for a IngredientCombiList with all its container models.
    /// It defines a ConstBlobVersion. It only contains the simple members and container models to not have problems with models not being a part of the entity.
    /// </summary>
    [UseBlobMigrator(typeof(DummyBlobMigrator), ConstBlobVersion)]
    public class IngredientCombiListDataTransferModel : ModelBase, IHasBlobVersion
    {
        public const int ConstBlobVersion = 1;

        public string Name { get; set; }

        public Guid ColorantSetOid { get; set; }

        public IngredientCombiListTypeEnum ListTypeEnum { get; set; }

        /// <summary>
        /// Unlike the entity's collections, these lists are not created lazily and stay null unless
        /// assigned.
        /// </summary>
        public IList<Combi> ColorGroupCombis { get; set; }

        public IList<Combi> IngredientCombis { get; set; }

        public int BlobVersion => ConstBlobVersion;
    }

    public class Combi
    {
        public Guid Oid { get; set; }

        /// <summary>
        /// A plain list of identifiers with no tracking, in contrast to the
        /// ManualTrackingCollection children of the entity.
        /// </summary>
        public IList<Guid> ItemOids { get; set; }
    }
}
