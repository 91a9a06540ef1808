/*
 * Holds one price entry for a can within a price list, keyed by two Guids and carrying a nullable
 * decimal price. The PriceList navigation is assigned through SetValue, while the keys and the
 * price go through SetValuePersistent. SetTrackingStateToDeleted flags only this object and
 * touches nothing else.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    /// <summary>
    /// Can price for given price list.
    /// </summary>
    public class CanPrice : ModelBase, IDeletable
    {
        [ReverseNavigationProperty(PropertyAlias = "PrLi")]
        public PriceList? PriceList
        {
            get => priceList;
            set => SetValue(ref priceList, value);
        }

        [ModelProperty(PropertyAlias = "PrOi")] public Guid PriceListOid
        {
            get => priceListOid;
            set => SetValuePersistent(ref priceListOid, value);
        }

        [ModelProperty(PropertyAlias = "CaReOi")] public Guid CanReferenceOid
        {
            get => canReferenceOid;
            set => SetValuePersistent(ref canReferenceOid, value);
        }

        /// <summary>
        /// Because the field is decimal?, a price that is not set stays null and is kept apart from
        /// a price of zero.
        /// </summary>
        [ModelProperty(PropertyAlias = "CaSiInPr")] public decimal? Price
        {
            get => price;
            set => SetValuePersistent(ref price, value);
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        private PriceList? priceList;
        private Guid priceListOid;
        private Guid canReferenceOid;
        private decimal? price;
    }
}
