/*
 * Join row tying a role to a permission Oid. It keeps the role both as a reference and as RoleOid,
 * while the permission is held by Oid only.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class Role_Permission : ModelBase, IDeletable
    {
        private Guid roleOid;
        /// <summary>
        /// Unlike RoleOid, the permission Oid is nullable, so a row can exist without one.
        /// </summary>
        private Guid? permissionOid;
        private Role role;

        [ModelProperty(PropertyAlias = "RoOi")]
        public Guid RoleOid
        {
            get { return roleOid; }
            set { SetValuePersistent(ref roleOid, value); }
        }

        [ModelProperty(PropertyAlias = "PeOi")]
        public Guid? PermissionOid
        {
            get { return permissionOid; }
            set { SetValuePersistent(ref permissionOid, value); }
        }

        [ModelProperty(PropertyAlias = "Ro")]
        public virtual Role Role
        {
            get => role;
            set => SetValue(ref role, value);
        }

        /// <summary>
        /// A null role clears the reference but leaves RoleOid unchanged.
        /// </summary>
        public void SetRole(Role r)
        {
            Role = r;
            if (r != null)
            {
                RoleOid = r.Oid;
            }
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
