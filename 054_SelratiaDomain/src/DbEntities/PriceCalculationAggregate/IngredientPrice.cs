/*
 * Holds a price for one product code within a PriceList, linked both by PriceListOid and by a
 * PriceList back-reference. PriceList.AddIngredientPrice sets only PriceListOid, not the
 * back-reference.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class IngredientPrice : ModelBase, IDeletable
    {
        private PriceList priceList;
        private Guid priceListOid;
        private string productCode;
        private decimal? price;

        public IngredientPrice()
        { }

        [ReverseNavigationProperty(PropertyAlias = "PrLi")]
        public PriceList PriceList
        {
            get { return this.priceList; }
            // This back-reference carries ReverseNavigationProperty rather than ModelProperty. It
            // is set through SetValue, while the data properties use SetValuePersistent.
            set { this.SetValue(ref this.priceList, value); }
        }

        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid PriceListOid
        {
            get { return this.priceListOid; }
            set { this.SetValuePersistent(ref this.priceListOid, value); }
        }

        [ModelProperty(PropertyAlias = "InCo")]
        public string ProductCode
        {
            get { return this.productCode; }
            set { this.SetValuePersistent(ref this.productCode, value); }
        }

        [ModelProperty(PropertyAlias = "Pr")]
        public decimal? Price
        {
            // Unlike the margins on DealerMargin, a null price is returned as null, not as 0.
            get { return this.price; }
            set { this.SetValuePersistent(ref this.price, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            // Only this price is marked Deleted; nothing cascades from it.
            this.TrackingState = TrackingState.Deleted;
        }
    }
}
