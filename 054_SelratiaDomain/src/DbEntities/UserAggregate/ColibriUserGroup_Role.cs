/*
 * Join row linking one user group to one role, holding each side both as a reference and as an Oid
 * that the two setter methods keep aligned.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class ColibriUserGroup_Role : ModelBase
    {
        private Guid colibriUserGroupOid;
        private Guid roleOid;
        private ColibriUserGroup colibriUserGroup;
        private Role role;

        [ModelProperty(PropertyAlias = "CoUsGrOi")]
        public Guid ColibriUserGroupOid
        {
            get { return colibriUserGroupOid; }
            set { SetValuePersistent(ref colibriUserGroupOid, value); }
        }

        [ModelProperty(PropertyAlias = "RoOi")]
        public Guid RoleOid
        {
            get { return roleOid; }
            set { SetValuePersistent(ref roleOid, value); }
        }

        /// <summary>
        /// Assigning this property directly leaves ColibriUserGroupOid unchanged;
        /// SetColibriUserGroup updates both.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoUsGr")]
        public virtual ColibriUserGroup ColibriUserGroup
        {
            get => colibriUserGroup;
            set => SetValue(ref colibriUserGroup, value);
        }

        /// <summary>
        /// Copies cug.Oid only when cug is non-null, so passing null detaches the reference but
        /// keeps the old Oid.
        /// </summary>
        public void SetColibriUserGroup(ColibriUserGroup cug)
        {
            ColibriUserGroup = cug;
            if (cug != null)
            {
                ColibriUserGroupOid = cug.Oid;
            }
        }

        [ModelProperty(PropertyAlias = "Ro")]
        public virtual Role Role
        {
            get => role;
            set => SetValue(ref role, value);
        }

        /// <summary>
        /// Follows the same pattern for the role: RoleOid is taken from r at call time and kept
        /// when r is null.
        /// </summary>
        public void SetRole(Role r)
        {
            Role = r;
            if (r != null)
            {
                RoleOid = r.Oid;
            }
        }
    }
}
