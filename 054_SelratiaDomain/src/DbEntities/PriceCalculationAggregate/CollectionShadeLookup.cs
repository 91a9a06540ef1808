/*
 * Maps a collection and shade pair to a price group inside one DataByColorantSet, with each link
 * held as a Guid. DataByColorantSet.AddCollectionShadeLookup adds an instance to its collection
 * and writes the parent Oid into DataByColorantSetOid. The parent's SetTrackingStateToDeleted
 * calls this class's own method, which flags only this object.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class CollectionShadeLookup : ModelBase, IDeletable
    {

        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid DataByColorantSetOid
        {
            get => dataByColorantSetOid;
            set => SetValuePersistent(ref dataByColorantSetOid, value);
        }

        /// <summary>
        /// This is the navigation to the owning set, assigned through SetValue rather than
        /// SetValuePersistent. It is separate from the DataByColorantSetOid key, which the parent's
        /// Add method fills in.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "PrLi")]
        public DataByColorantSet? DataByColorantSet
        {
            get => dataByColorantSet;
            set => SetValue(ref dataByColorantSet, value);
        }

        [ModelProperty(PropertyAlias = "PrGrOi")]
        public Guid PriceGroupOid
        {
            get => priceGroupOid;
            set => SetValuePersistent(ref priceGroupOid, value);
        }

        [ModelProperty(PropertyAlias = "Co")]
        public string Collection
        {
            get => collection;
            set => SetValuePersistent(ref collection, value);
        }

        [ModelProperty(PropertyAlias = "Sh")]
        public string Shade
        {
            get => shade;
            set => SetValuePersistent(ref shade, value);
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        private Guid dataByColorantSetOid;
        private DataByColorantSet? dataByColorantSet;
        private Guid priceGroupOid;
        private string collection;
                private string shade;
    }
}
