/*
 * Wraps a single permission Guid; RoleDto holds a list of these, while ColibriRoleDto keeps bare
 * Guids.
 */
using System;

namespace Selratia.Auth.Abstractions.InternalApiV1.DataContracts
{
    public class RolePermissionDto
    {
        public RolePermissionDto(Guid permissionOid)
        {
            PermissionOid = permissionOid;
        }

        public Guid PermissionOid { get; }
    }
}
