/*
 * Links one PriceList to an external user group identified by a Guid, in the same shape as
 * DealerMarginColibriUserGroup is for margins. The parameterless constructor leaves every value
 * unset.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class PriceListColibriUserGroup : ModelBase, IDeletable
    {
        private Guid priceListOid;
        private PriceList priceList;
        private Guid colibriUserGroupOid;

        public PriceListColibriUserGroup() { }

        public PriceListColibriUserGroup(PriceList priceList, Guid externalOid)
        {
            // This dereferences priceList, so passing null throws. The Oid is written straight to
            // the backing field rather than through SetValuePersistent, while the other two values
            // go through their property setters.
            this.priceListOid = priceList.Oid;
            this.ColibriUserGroupOid = externalOid;
            this.PriceList = priceList;
        }

        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid PriceListOid
        {
            get { return this.priceListOid; }
            set { this.SetValuePersistent(ref this.priceListOid, value); }
        }

        [ModelProperty(PropertyAlias = "PrLi")]
        public PriceList PriceList
        {
            get { return this.priceList; }
            set { this.SetValuePersistent(ref this.priceList, value); }
        }

        [ModelProperty(PropertyAlias = "CoUgOi")]
        public Guid ColibriUserGroupOid
        {
            get { return this.colibriUserGroupOid; }
            set { this.SetValuePersistent(ref this.colibriUserGroupOid, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            // Only this link is marked Deleted; it has no children.
            this.TrackingState = TrackingState.Deleted;
        }
    }
}
