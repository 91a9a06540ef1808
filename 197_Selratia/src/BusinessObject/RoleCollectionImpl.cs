/*
 * Manages the role rows of one role dataset: it lists non-deleted roles, adds a role under a new
 * sequential GUID and marks a role deleted. Changes stay in the dataset until Save hands it to the
 * persistence manager and drops the reference, so the next access fetches it again.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Framework.SequentialGuids;

namespace Selratia.BusinessObject
{
    public class RoleCollectionImpl : IRoleCollection
    {
        private RoleDS roleDS;

        public RoleCollectionImpl()
        {
        }

        public RoleCollectionImpl(RoleDS roleDS)
        {
            this.roleDS = roleDS;
        }

        /// <summary>
        /// Loads lazily when no dataset was passed to the constructor, or after Save or Reload.
        /// </summary>
        public RoleDS GetRoleDS() => roleDS ?? (roleDS = SelratiaPersistenceManager.Instance.GetRoleDS());

        public IEnumerator<IRole> GetAllRoles()
        {
            List<IRole> roleList = new List<IRole>();
            System.Collections.IEnumerator enumer = GetRoleDS().Role.GetEnumerator();
            while (enumer.MoveNext())
            {
                RoleDS.RoleRow roleRow = (RoleDS.RoleRow)enumer.Current;
                if (roleRow.RowState != System.Data.DataRowState.Deleted)
                {
                    roleList.Add(new RoleImpl(roleDS, roleRow));
                }
            }
            return roleList.GetEnumerator();
        }

        /// <summary>
        /// Adds a row with an empty name and description and returns a RoleImpl over the same
        /// dataset. Edits made through that RoleImpl are therefore saved by this collection's Save.
        /// </summary>
        public IRole AddRole()
        {
            var roleOid = SequentialGuidCreator.NewGuid();
            GetRoleDS().Role.AddRoleRow(roleOid, "", "");
            return new RoleImpl(roleDS, roleDS.Role.FindByRole_OID(roleOid));
        }

        /// <summary>
        /// Marks the row deleted in the dataset instead of removing it, and GetAllRoles then skips
        /// it. Does nothing if no row has that OID.
        /// </summary>
        public void RemoveRole(IRole role)
        {
            RoleDS.RoleRow roleRow = GetRoleDS().Role.FindByRole_OID(role.OID);
            if (roleRow != null)
            {
                roleRow.Delete();
            }
        }

        public void Save()
        {
            if (roleDS != null)
            {
                SelratiaPersistenceManager.Instance.Save(roleDS);
            }
            roleDS = null;
        }

        public void Reload()
        {
            roleDS = null;
        }
    }
}
