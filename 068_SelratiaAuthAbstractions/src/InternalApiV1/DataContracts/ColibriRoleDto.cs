/*
 * Holds a role's permission ids. The constructor copies the input into a new list, so later
 * changes to the source don't show here, and null input throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.InternalApiV1.DataContracts
{
    public class ColibriRoleDto
    {
        public ColibriRoleDto(IEnumerable<Guid> permissionOid)
        {
            PermissionOid = new List<Guid>(permissionOid);
        }

        public IReadOnlyCollection<Guid> PermissionOid { get; }
    }
}
