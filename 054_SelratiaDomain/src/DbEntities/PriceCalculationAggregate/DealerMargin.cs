/*
 * Stores a named pair of margins, one for base material and one for pastes, together with a
 * tracked collection of linked external user groups. Marking the margin deleted also marks every
 * linked group. The collection keeps the groups it has deleted: AddDeletedItems puts them back
 * into it, and ClearAllDeletedItemsAfterSuccessfulSave drops them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class DealerMargin : ModelBase, INameable, IHasReadableName, IDeletable, IDeletableRootEntity
    {
        private ManualTrackingCollection<DealerMarginColibriUserGroup> externalUserGroups;
        private decimal? marginBaseMaterial;
        private decimal? marginPastes;
        private string name;

        [ModelProperty(PropertyAlias = "CoUsGrOi")]
        public ManualTrackingCollection<DealerMarginColibriUserGroup> ExternalUserGroups
        {
            // The collection is created on first read, so callers never get null and can call Add
            // straight away.
            get { return this.externalUserGroups ?? (this.externalUserGroups = new ManualTrackingCollection<DealerMarginColibriUserGroup>()); }
            set { this.SetValuePersistent(ref this.externalUserGroups, value); }
        }

        [ModelProperty(PropertyAlias = "MaBaMa")]
        public decimal? MarginBaseMaterial
        {
            // An unset margin reads as 0, so the getter never returns null even though the type is
            // nullable. The field itself stays null until it is assigned.
            get { return this.marginBaseMaterial ?? 0; }
            set { this.SetValuePersistent(ref this.marginBaseMaterial, value); }
        }

        [ModelProperty(PropertyAlias = "MaPa")]
        public decimal? MarginPastes
        {
            get { return this.marginPastes ?? 0; }
            set { this.SetValuePersistent(ref this.marginPastes, value); }
        }

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return this.name; }
            set { this.SetValuePersistent(ref this.name, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            this.TrackingState = TrackingState.Deleted;
            // Each linked group is marked Deleted as well, so the links are deleted along with the
            // margin.
            foreach (var externalUserGroup in this.ExternalUserGroups)
            {
                externalUserGroup.SetTrackingStateToDeleted();
            }
        }

        public bool HasValues()
        {
            // Both getters map null to 0, so a margin is treated as having no values when both
            // fields are unset or both are 0. For example, null and 2.5 gives true.
            return this.MarginBaseMaterial != 0 || this.MarginPastes != 0;
        }

        public void AddExternalUserGroup(IList<DealerMarginColibriUserGroup> dealerUserGroup)
        {
            // The items are added as given. Unlike the Guid overload, which builds each link from
            // this margin, this overload sets neither DealerMargin nor DealerMarginOid on them.
            this.ExternalUserGroups.AddRange(dealerUserGroup);
        }

        public void AddExternalUserGroup(System.Guid userGroupGuid)
        {
            this.ExternalUserGroups.Add(new DealerMarginColibriUserGroup(this, userGroupGuid));
        }

        public void AddDeletedItems()
        {
            ReAddDeletedItems(this.ExternalUserGroups);
        }

        public void ClearAllDeletedItemsAfterSuccessfulSave()
        {
            // Empties the collection's deleted list, so a later AddDeletedItems call has nothing
            // to put back.
            this.ExternalUserGroups.ClearDeletedEntities();
        }

        private static void ReAddDeletedItems<T>(ManualTrackingCollection<T> collection)
            where T : ITrackable
        {
            Collection<T> deletedEntities = collection.GetDeletedEntities();
            // GetDeletedEntities can return null, and that case is skipped. Otherwise every
            // deleted entity is appended back into the same collection.
            if (deletedEntities != null)
            {
                collection.AddRange(deletedEntities);
            }
        }
    }
}
