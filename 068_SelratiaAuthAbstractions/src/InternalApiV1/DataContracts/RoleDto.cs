/*
 * Immutable role with an id, a name and a permission list; ILdapService.GetAuthentication receives
 * these as all roles from the database.
 */
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.InternalApiV1.DataContracts
{
    public class RoleDto
    {
        public RoleDto(Guid oid, string name, IReadOnlyList<RolePermissionDto> permissions)
        {
            // The name goes through Check.ArgumentNullCheck before any property is set; oid and
            // permissions get no check, and the list is kept by reference.
            Check.ArgumentNullCheck(name, nameof(name), ".ctor");

            Oid = oid;
            Name = name;
            Permissions = permissions;
        }

        public Guid Oid { get;}
        public string Name { get; }
        public IReadOnlyList<RolePermissionDto> Permissions { get; }
    }
}
