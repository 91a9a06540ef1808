/*
 * Represents a named role that holds join rows to user groups and to permissions, both created
 * lazily on first read. Permissions are added by Oid through a new Role_Permission row that is
 * back-linked to this role. SetTrackingStateToDeleted marks each permission row and then the role
 * itself.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Permissions;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class Role : ModelBase, INameable, IHasReadableName, IDeletable
    {
        private string name;
        private string description;
        private ManualTrackingCollection<ColibriUserGroup_Role> colibriUserGroupRole;
        private ManualTrackingCollection<Role_Permission> rolePermission;

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [ModelProperty(PropertyAlias = "De")]
        public string Description
        {
            get { return description; }
            set { SetValuePersistent(ref description, value); }
        }

        [ModelProperty(PropertyAlias = "CoUsGrRo")]
        public virtual ManualTrackingCollection<ColibriUserGroup_Role> ColibriUserGroupRole
        {
            get
            {
                return colibriUserGroupRole ?? (colibriUserGroupRole = new ManualTrackingCollection<ColibriUserGroup_Role>());
            }
        }

        [ModelProperty(PropertyAlias = "RoPe")]
        public virtual ManualTrackingCollection<Role_Permission> RolePermission
        {
            // Created on first access and reused afterwards, so RolePermission is never null.
            get { return rolePermission ?? (rolePermission = new ManualTrackingCollection<Role_Permission>()); }
        }

        /// <summary>
        /// Adds the row first, then sets its role and copies this role's Oid into RoleOid.
        /// </summary>
        public void AddRolePermission(Role_Permission rp)
        {
            RolePermission.Add(rp);
            rp.SetRole(this);
        }

        /// <summary>
        /// ColibriUserGroupRole rows are not marked here; only the permission rows and the role
        /// change state.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            foreach (var rp in RolePermission)
            {
                rp.SetTrackingStateToDeleted();
            }
            TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// Uses only permission.Oid, so a null permission throws NullReferenceException.
        /// </summary>
        public void AddPermission(Permission permission)
        {
            AddPermission(permission.Oid);
        }

        public void AddPermission(Guid permissionOid)
        {
            // Only PermissionOid is set; Role_Permission has no reference property for the
            // permission itself.
            var newRolePermission = new Role_Permission();
            newRolePermission.PermissionOid = permissionOid;
            AddRolePermission(newRolePermission);
        }
    }
}
