/*
 * A role with optional name and description, linked to groups through SelratiaUserGroupRole rows
 * and to permissions through RolePermission rows.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class Role
    {
        /// <summary>
        /// Both collections start as empty sets, so a new Role can be filled or iterated without
        /// null checks.
        /// </summary>
        public Role()
        {
            SelratiaUserGroupRole = new HashSet<SelratiaUserGroupRole>();
            RolePermission = new HashSet<RolePermission>();
        }

        public Guid RoleOid { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }

        public virtual ICollection<SelratiaUserGroupRole> SelratiaUserGroupRole { get; set; }
        public virtual ICollection<RolePermission> RolePermission { get; set; }
    }
}
