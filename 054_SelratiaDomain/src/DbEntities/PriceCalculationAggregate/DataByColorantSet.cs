/*
 * Acts as a root entity for one price list and colorant set, owning three child collections: price
 * groups, price range lookups and collection shade lookups. Each Add method puts a child into its
 * collection and stamps it with this object's Oid. SetTrackingStateToDeleted marks this object and
 * then every child in all three collections as deleted. AddDeletedItems and
 * ClearAllDeletedItemsAfterSuccessfulSave act on the deleted entities that each
 * ManualTrackingCollection keeps: the first puts them back among the items, the second clears
 * them.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    /// <summary>
    /// The actual concentration driven prices in a direct form. This includes lookups for given color range or collections or shades, which fall
    /// in the given pricing group.
    /// </summary>
    public class DataByColorantSet : ModelBase, IDeletableRootEntity
    {
        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid PriceListOid
        {
            get => priceListOid;
            set => SetValuePersistent(ref priceListOid, value);
        }

        [ReverseNavigationProperty(PropertyAlias = "Pro")]
        public PriceList PriceList
        {
            get => priceList;
            set => SetValue(ref priceList, value);
        }
        
        [ModelProperty(PropertyAlias = "PrGr")]
        public ManualTrackingCollection<PriceGroup> PriceGroups
        {
            // The collection is created empty on the first read, so the getter never returns null,
            // even after the setter was given null.
            get => priceGroups ?? (priceGroups = new ManualTrackingCollection<PriceGroup>());
            set => SetValue(ref priceGroups, value);
        }

        [ModelProperty(PropertyAlias = "PrRaLo")]
        public ManualTrackingCollection<PriceRangeLookup> PriceRangeLookups
        {
            get => priceRangeLookups ?? (priceRangeLookups = new ManualTrackingCollection<PriceRangeLookup>());
            set => SetValue(ref priceRangeLookups, value);
        }

        [ModelProperty(PropertyAlias = "CoShLo")]
        public ManualTrackingCollection<CollectionShadeLookup> CollectionShadeLookups
        {
            get => collectionShadeLookups ?? (collectionShadeLookups = new ManualTrackingCollection<CollectionShadeLookup>());
            set => SetValue(ref collectionShadeLookups, value);
        }

        [ModelProperty(PropertyAlias = "CsOi")]
        public Guid ColorantSetOid
        {
            get => colorantSetOid;
            set => SetValuePersistent(ref colorantSetOid, value);
        }
        
        /// <summary>
        /// Reading each collection here creates it empty if it was never set, so a set with no
        /// children only flags itself.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;

            foreach (var pg in PriceGroups)
            {
                pg.SetTrackingStateToDeleted();
            }

            foreach (var csl in CollectionShadeLookups)
            {
                csl.SetTrackingStateToDeleted();
            }

            foreach (var prl in PriceRangeLookups)
            {
                prl.SetTrackingStateToDeleted();
            }
        }

        public void AddCollectionShadeLookup(CollectionShadeLookup csl)
        {
            // The child copies this object's current Oid, so the Oid has to be final before
            // children are added; a later change to Oid leaves existing children holding the old
            // value.
            CollectionShadeLookups.Add(csl);
            csl.DataByColorantSetOid = Oid;
        }

        public void AddPriceGroup(PriceGroup pg)
        {
            PriceGroups.Add(pg);
            pg.DataByColorantSetOid = Oid;
        }

        public void AddPriceRangeLookup(PriceRangeLookup prl)
        {
            PriceRangeLookups.Add(prl);
            prl.DataByColorantSetOid = Oid;
        }

        /// <summary>
        /// Puts the deleted entities of all three collections back among their items, passing each
        /// collection to ReAddDeletedItems.
        /// </summary>
        public void AddDeletedItems()
        {
            ReAddDeletedItems(PriceGroups);
            ReAddDeletedItems(PriceRangeLookups);
            ReAddDeletedItems(CollectionShadeLookups);
        }


        public void ClearAllDeletedItemsAfterSuccessfulSave() //Should be called after a successful save.
        {
            PriceGroups.ClearDeletedEntities();
            PriceRangeLookups.ClearDeletedEntities();
            CollectionShadeLookups.ClearDeletedEntities();
        }

        /// <summary>
        /// When GetDeletedEntities returns null nothing is added; otherwise every returned item is
        /// appended back to the same collection with AddRange.
        /// </summary>
        private static void ReAddDeletedItems<T>(ManualTrackingCollection<T> collection)
            where T: ITrackable
        {
            var deletedItems = collection.GetDeletedEntities();
            if (deletedItems != null)
            {
                collection.AddRange(deletedItems);
            }
        }

        private Guid priceListOid;
        private PriceList priceList;
        private ManualTrackingCollection<PriceGroup>? priceGroups;
        private ManualTrackingCollection<PriceRangeLookup>? priceRangeLookups;
        private ManualTrackingCollection<CollectionShadeLookup>? collectionShadeLookups;
        private Guid colorantSetOid;

    }
}
