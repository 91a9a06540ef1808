/*
 * Immutable group with an Oid, a name and its roles. The role list is fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Entities.ColibriUser;

public class ColibriUserGroup
{
    public ColibriUserGroup(Guid oid, string name, IEnumerable<ColibriUserRole> roles)
    {
        Oid = oid;
        Name = name;
        // Copies the roles into a new list, so later changes to the caller's sequence do not show
        // here; null roles throws.
        Roles = new List<ColibriUserRole>(roles);
    }
        
    public Guid Oid { get; }
    public string Name { get; }
    public IReadOnlyList<ColibriUserRole> Roles { get; }
}
