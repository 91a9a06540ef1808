/*
 * Immutable holder for a single permission Guid, set once in the constructor.
 */
using System;

namespace Selratia.Auth.Entities.ColibriUser;

public class ColibriRolePermission
{
    public ColibriRolePermission(Guid permissionOid)
    {
        PermissionOid = permissionOid;
    }
        
    public Guid PermissionOid { get; }
}
