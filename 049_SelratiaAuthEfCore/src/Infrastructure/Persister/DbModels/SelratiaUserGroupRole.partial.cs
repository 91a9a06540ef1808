/*
 * Join row giving a user group a role; SelratiaUserRepository walks from group to these rows, then
 * to roles and their permissions.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class SelratiaUserGroupRole
    {
        public Guid SelratiaUserGroupRoleOid { get; set; }
        public Guid SelratiaUserGroupOid { get; set; }
        public Guid RoleOid { get; set; }

        public virtual SelratiaUserGroup SelratiaUserGroupO { get; set; } = null!;
        public virtual Role RoleO { get; set; } = null!;
    }
}
