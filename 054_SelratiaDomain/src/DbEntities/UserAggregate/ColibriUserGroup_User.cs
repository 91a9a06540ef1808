/*
 * Join row linking one user to one user group, with each side stored as a reference and as an Oid.
 * ColibriUser and ColibriUserGroup call the setters here after adding the row to their
 * collections.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class ColibriUserGroup_User : ModelBase
    {
        private Guid colibriUserGroupOid;
        private Guid colibriUserOid;
        private ColibriUser colibriUser;
        private ColibriUserGroup colibriUserGroup;

        [ModelProperty(PropertyAlias = "CoUsGrOi")]
        public Guid ColibriUserGroupOid
        {
            get { return colibriUserGroupOid; }
            set { SetValuePersistent(ref colibriUserGroupOid, value); }
        }

        [ModelProperty(PropertyAlias = "CoUsOi")]
        public Guid ColibriUserOid
        {
            get { return colibriUserOid; }
            set { SetValuePersistent(ref colibriUserOid, value); }
        }

        /// <summary>
        /// Assigning this property directly does not touch ColibriUserOid; SetColibriUser updates
        /// both.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoUs")]
        public virtual ColibriUser ColibriUser
        {
            get => colibriUser;
            set => SetValue(ref colibriUser, value);
        }

        /// <summary>
        /// The null check reads back the property just assigned; with a null user the previous
        /// ColibriUserOid stays.
        /// </summary>
        public void SetColibriUser(ColibriUser cu)
        {
            ColibriUser = cu;
            if (ColibriUser != null)
            {
                ColibriUserOid = cu.Oid;
            }
        }

        [ModelProperty(PropertyAlias = "CoUsGr")]
        public virtual ColibriUserGroup ColibriUserGroup
        {
            get => colibriUserGroup;
            set => SetValue(ref colibriUserGroup, value);
        }

        /// <summary>
        /// Copies the group's Oid only for a non-null group, so the Oid reflects the group at call
        /// time.
        /// </summary>
        public void SetColibriUserGroup(ColibriUserGroup cug)
        {
            ColibriUserGroup = cug;
            if (cug != null)
            {
                ColibriUserGroupOid = cug.Oid;
            }
        }
    }
}
