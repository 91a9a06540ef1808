/*
 * Attaches one ColibriUserGroupLabelType value to a user group and keeps both the group reference
 * and its Oid; SetTrackingStateToDeleted marks only this row.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class ColibriUserGroupLabel : ModelBase, IRoot, IDeletable
    {
        private Guid colibriUserGroupOid;
        private ColibriUserGroupLabelType label;
        private ColibriUserGroup colibriUserGroup;

        [ModelProperty(PropertyAlias = "CoUsGrOi")]
        public Guid ColibriUserGroupOid
        {
            get { return colibriUserGroupOid; }
            set { SetValuePersistent(ref colibriUserGroupOid, value); }
        }

        [ModelProperty(PropertyAlias = "La")]
        public ColibriUserGroupLabelType Label
        {
            get { return label; }
            set { SetValuePersistent(ref label, value); }
        }

        /// <summary>
        /// The reference is written through SetValue, while the Oid and label use
        /// SetValuePersistent.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoUsGr")]
        public virtual ColibriUserGroup ColibriUserGroup
        {
            get => colibriUserGroup;
            set => SetValue(ref colibriUserGroup, value);
        }

        /// <summary>
        /// Stores the reference and copies the group's Oid. Passing null clears the reference but
        /// keeps the earlier ColibriUserGroupOid.
        /// </summary>
        public void SetColibriUserGroup(ColibriUserGroup cug)
        {
            ColibriUserGroup = cug;
            if (cug != null)
            {
                ColibriUserGroupOid = cug.Oid;
            }
        }

        /// <summary>
        /// Marks only this label; the group it points to is not changed.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
