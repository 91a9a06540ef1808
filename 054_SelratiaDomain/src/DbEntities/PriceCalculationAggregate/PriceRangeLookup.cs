/*
 * Maps a decimal range, RangeFrom to RangeTo, to a price group inside a DataByColorantSet. The
 * group is held only as PriceGroupOid, with no navigation property, so resolving it means finding
 * the PriceGroup whose Oid matches.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class PriceRangeLookup : ModelBase, IDeletable
    {
        private Guid dataByColorantSetOid;
        private DataByColorantSet dataByColorantSet;
        private Guid priceGroupOid;
        private decimal rangeFrom;
        private decimal rangeTo;

        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid DataByColorantSetOid
        {
            get { return this.dataByColorantSetOid; }
            set { this.SetValuePersistent(ref this.dataByColorantSetOid, value); }
        }

        /// <summary>
        /// This back-reference uses the alias "PrLi", the same alias as the PriceList
        /// back-reference on IngredientPrice, even though it points to a DataByColorantSet.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "PrLi")]
        public DataByColorantSet DataByColorantSet
        {
            get { return this.dataByColorantSet; }
            set { this.SetValue(ref this.dataByColorantSet, value); }
        }

        [ModelProperty(PropertyAlias = "PrGrOi")]
        public Guid PriceGroupOid
        {
            get { return this.priceGroupOid; }
            set { this.SetValuePersistent(ref this.priceGroupOid, value); }
        }

        [ModelProperty(PropertyAlias = "RaFr")]
        public decimal RangeFrom
        {
            get { return this.rangeFrom; }
            // Both bounds are plain decimals that default to 0, and the setters accept any pair.
            // Nothing here keeps RangeFrom at or below RangeTo or says whether the ends are
            // inclusive.
            set { this.SetValuePersistent(ref this.rangeFrom, value); }
        }

        [ModelProperty(PropertyAlias = "RaTo")]
        public decimal RangeTo
        {
            get { return this.rangeTo; }
            set { this.SetValuePersistent(ref this.rangeTo, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            // Only this lookup row is marked Deleted; nothing cascades from it.
            this.TrackingState = TrackingState.Deleted;
        }
    }
}
