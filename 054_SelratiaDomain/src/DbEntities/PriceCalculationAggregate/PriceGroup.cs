/*
 * Gives a name and an optional price to a group owned by a DataByColorantSet, which it references
 * both by DataByColorantSetOid and by a back-reference. PriceRangeLookup rows refer to a group
 * only by its PriceGroupOid.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class PriceGroup : ModelBase, INameable, IHasReadableName, IDeletable
    {
        private Guid dataByColorantSetOid;
        private DataByColorantSet dataByColorantSet;
        private string name;
        private decimal? price;

        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid DataByColorantSetOid
        {
            get { return this.dataByColorantSetOid; }
            set { this.SetValuePersistent(ref this.dataByColorantSetOid, value); }
        }

        [ReverseNavigationProperty(PropertyAlias = "Pro")]
        public DataByColorantSet DataByColorantSet
        {
            get { return this.dataByColorantSet; }
            // The back-reference is set through SetValue, while the Oid above goes through
            // SetValuePersistent. The two are not synced here, so assigning one leaves the other
            // unchanged.
            set { this.SetValue(ref this.dataByColorantSet, value); }
        }

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return this.name; }
            set { this.SetValuePersistent(ref this.name, value); }
        }

        [ModelProperty(PropertyAlias = "Pri")]
        public decimal? Price
        {
            get { return this.price; }
            // A null price is returned as null, not mapped to 0.
            set { this.SetValuePersistent(ref this.price, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            // Only this group is marked Deleted; nothing cascades from it.
            this.TrackingState = TrackingState.Deleted;
        }
    }
}
