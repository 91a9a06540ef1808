/*
 * Declares the role contract: a business object that links partners and permissions, exposes its
 * RoleDS row, name and description, and returns a role collection.
 */
using Selratia.Permissions;
using System.Collections.Generic;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IRole: IBO
    {
        void AddPartner(IPartner partner);
        void RemovePartner(IPartner partner);
        void AddPermission(Permission permission);
        void RemovePermission(Permission permission);
        IEnumerator<Permission> GetPermissionEnum();
        RoleDS.RoleRow RoleRow { get; }
        IRoleCollection GetRoleCollection();
        string Name { get; set; }
        string Description { get; set; }
    }
}
