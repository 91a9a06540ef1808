/*
 * Immutable named role holding its permissions. It copies the given sequence into its own
 * read-only list.
 */
using System.Collections.Generic;

namespace Selratia.Auth.Entities.ColibriUser;

public class ColibriUserRole
{
    public ColibriUserRole(string name, IEnumerable<ColibriRolePermission> permissions)
    {
        Name = name;
        // Copying means later changes to the source sequence do not affect the role; a null
        // sequence throws.
        Permissions = new List<ColibriRolePermission>(permissions);
    }
        
    public string Name { get; }
    public IReadOnlyList<ColibriRolePermission> Permissions { get; }
}
