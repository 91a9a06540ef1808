/*
 * Links a role to an optional permission id; SelratiaUserRepository maps a null PermissionOid to
 * Guid.Empty.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class RolePermission
    {
        public Guid RolePermissionOid { get; set; }
        public Guid RoleOid { get; set; }
        public Guid? PermissionOid { get; set; }

        public virtual Role RoleO { get; set; } = null!;
    }
}
