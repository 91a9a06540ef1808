/*
 * Links one DealerMargin to an external user group identified by a Guid, holding both the margin's
 * Oid and the margin object. The parameterless constructor leaves all three values unset, while
 * the two-argument constructor fills them from the given margin and Guid.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class DealerMarginColibriUserGroup : ModelBase, IDeletable
    {
        private Guid dealerMarginOid;
        private DealerMargin dealerMargin;
        private Guid colibriUserGroupOid;

        public DealerMarginColibriUserGroup() { }
        public DealerMarginColibriUserGroup(DealerMargin dealerMargin, Guid externalOid)
        {
            // This dereferences dealerMargin, so passing null throws. The Oid is copied at this
            // moment and does not follow later changes to the margin's Oid.
            this.DealerMarginOid = dealerMargin.Oid;
            this.ColibriUserGroupOid = externalOid;
            this.DealerMargin = dealerMargin;
        }

        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid DealerMarginOid
        {
            get { return this.dealerMarginOid; }
            set { this.SetValuePersistent(ref this.dealerMarginOid, value); }
        }

        [ModelProperty(PropertyAlias = "PrLi")]
        public DealerMargin DealerMargin
        {
            get { return this.dealerMargin; }
            set { this.SetValuePersistent(ref this.dealerMargin, value); }
        }

        [ModelProperty(PropertyAlias = "CoUgOi")]
        public Guid ColibriUserGroupOid
        {
            get { return this.colibriUserGroupOid; }
            set { this.SetValuePersistent(ref this.colibriUserGroupOid, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            // Only this link is marked Deleted; it has no children to cascade to.
            this.TrackingState = TrackingState.Deleted;
        }
    }
}
