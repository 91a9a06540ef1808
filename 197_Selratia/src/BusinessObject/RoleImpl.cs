/*
 * Wraps one role row, kept by its GUID, and edits that role's links to partners and permissions in
 * the role dataset. The dataset comes from the constructor or is fetched lazily, and each
 * row-level member looks the row up by OID, so it keeps working after a Reload. Link changes are
 * added or marked deleted in the dataset. They reach storage only when Save passes the dataset to
 * the persistence manager, after which the field is cleared so the next access fetches it again.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;

namespace Selratia.BusinessObject
{
    public class RoleImpl : BOImpl, IRole
    {
        private RoleDS roleDs;
        private readonly Guid roleOid;

        public RoleImpl(RoleDS roleDs, RoleDS.RoleRow roleRow)
        {
            this.roleDs = roleDs;
            this.roleOid = roleRow.Role_OID;
        }

        #region IBO Members

        /// <summary>
        /// Fixed at false whatever the row's state. RowState reports the row's actual state.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                return false;
            }
        }

        public override System.Data.DataRowState RowState
        {
            get { return RoleRow.RowState; }
        }

        #endregion

        private RoleDS GetRoleDs() => roleDs ?? (roleDs = SelratiaPersistenceManager.Instance.GetRoleDS());

        #region IRole Members

        /// <summary>
        /// Adds a link row under a new sequential GUID. There is no check for an existing link, so
        /// calling twice creates two links; PartnerImpl.GetRoleEnum later collapses them to one
        /// role.
        /// </summary>
        public void AddPartner(IPartner partner)
        {
            RoleDS.ColibriUserGroup_RoleRow selratiaUserGroupRoleRow = GetRoleDs().ColibriUserGroup_Role.AddColibriUserGroup_RoleRow(SequentialGuidCreator.NewGuid(), partner.OID, RoleRow);
        }

        /// <summary>
        /// Marks deleted every non-deleted link row that joins this role to the given partner, so
        /// duplicate links are all removed.
        /// </summary>
        public void RemovePartner(IPartner partner)
        {
            System.Collections.IEnumerator enumer = GetRoleDs().ColibriUserGroup_Role.GetEnumerator();
            while (enumer.MoveNext())
            {
                RoleDS.ColibriUserGroup_RoleRow selratiaUserGroupRoleRow = (RoleDS.ColibriUserGroup_RoleRow)enumer.Current;
                if (selratiaUserGroupRoleRow.RowState != System.Data.DataRowState.Deleted)
                {
                    if (selratiaUserGroupRoleRow.Role_OID == this.OID)
                    {
                        if (selratiaUserGroupRoleRow.ColibriUserGroup_OID == partner.OID)
                        {
                            selratiaUserGroupRoleRow.Delete();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like AddPartner, appends a new link row on each call without checking for an existing
        /// one.
        /// </summary>
        public void AddPermission(Permission permission)
        {
            RoleDS.Role_PermissionRow rolePermissionRow = GetRoleDs().Role_Permission.AddRole_PermissionRow(SequentialGuidCreator.NewGuid(), permission.Oid, RoleRow);
        }

        /// <summary>
        /// Matches on the permission and on this role's Role_OID.
        /// </summary>
        public void RemovePermission(Permission permission)
        {
            System.Collections.IEnumerator enumer = GetRoleDs().Role_Permission.GetEnumerator();
            while (enumer.MoveNext())
            {
                RoleDS.Role_PermissionRow rolePermissionRow = (RoleDS.Role_PermissionRow)enumer.Current;
                if (rolePermissionRow.RowState != System.Data.DataRowState.Deleted)
                {
                    if (rolePermissionRow.Role_OID == this.OID && rolePermissionRow.Permission_OID == permission.Oid)
                    {
                        rolePermissionRow.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Collects this role's non-deleted permission links in table order and resolves each OID
        /// through Permission.GetPermissionItemByOid. Links whose OID resolves to null are skipped.
        /// </summary>
        public System.Collections.Generic.IEnumerator<Permission> GetPermissionEnum()
        {
            System.Collections.Generic.List<Permission> permissionList = new System.Collections.Generic.List<Permission>();
            System.Collections.IEnumerator enumer = GetRoleDs().Role_Permission.GetEnumerator();
            while (enumer.MoveNext())
            {
                RoleDS.Role_PermissionRow rolePermissionRow = (RoleDS.Role_PermissionRow)enumer.Current;
                if (rolePermissionRow.RowState != System.Data.DataRowState.Deleted && rolePermissionRow.Role_OID == this.OID)
                {
                    Permission permission = Permission.GetPermissionItemByOid(rolePermissionRow.Permission_OID);
                    if (permission != null)
                    {
                        permissionList.Add(permission);
                    }
                }
            }
            return permissionList.GetEnumerator();
        }

        /// <summary>
        /// Looks the row up on each read and returns null when no row in the current dataset has
        /// this OID.
        /// </summary>
        public RoleDS.RoleRow RoleRow
        {
            get
            {
                return GetRoleDs().Role.FindByRole_OID(roleOid);
            }
        }

        /// <summary>
        /// The returned collection shares this role's dataset, so changes made through either are
        /// written by whichever Save runs.
        /// </summary>
        public IRoleCollection GetRoleCollection()
        {
            return new RoleCollectionImpl(GetRoleDs());
        }

        /// <summary>
        /// A null column reads as "", and assigning null stores DB null. Description follows the
        /// same rule.
        /// </summary>
        public string Name
        {
            get
            {
                if (RoleRow.IsNameNull())
                {
                    return "";
                }
                else
                {
                    return RoleRow.Name;
                }
            }
            set
            {
                if (value == null)
                {
                    RoleRow.SetNameNull();
                }
                else
                {
                    RoleRow.Name = value;
                }
            }
        }

        public string Description
        {
            get
            {
                if (RoleRow.IsDescriptionNull())
                {
                    return "";
                }
                else
                {
                    return RoleRow.Description;
                }
            }
            set
            {
                if (value == null)
                {
                    RoleRow.SetDescriptionNull();
                }
                else
                {
                    RoleRow.Description = value;
                }
            }
        }

        #endregion
        public override Guid OID
        {
            get { return this.roleOid; }
        }
        /// <summary>
        /// Hands the dataset to the persistence manager and clears the field, so the next access
        /// fetches it again. Always returns true.
        /// </summary>
        public override bool Save()
        {
            SelratiaPersistenceManager.Instance.Save(roleDs);
            roleDs = null;
            return true;
        }

        /// <summary>
        /// Drops this object's reference to the dataset without writing it. The next access fetches
        /// the dataset anew.
        /// </summary>
        public override void Reload()
        {
            roleDs = null;
        }

    }
}
