/*
 * Holds a set of user group oids for role searches on top of FilterSet. The single-oid Add wraps
 * its value in an array, and both Adds go through the property, creating the set on first use.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Collections.Generic;
using Abstractions;

public class RoleFilterSet : FilterSet
{
    private HashSet<Guid> colibriUserGroupOids;

    [ModelProperty(PropertyAlias = "Cug")]
    public HashSet<Guid> ColibriUserGroupOids
    {
        get => colibriUserGroupOids;
        set => colibriUserGroupOids = value;
    }

    public void AddColibriUserGroupOid(Guid oid)
    {
        // Delegates with a one-element array so that null handling lives only in the enumerable
        // overload.
        AddColibriUserGroupOids(new[] { oid });
    }

    public void AddColibriUserGroupOids(IEnumerable<Guid> oids)
    {
        if (ColibriUserGroupOids is null)
        {
            ColibriUserGroupOids = new HashSet<Guid>();
        }

        ColibriUserGroupOids.UnionWith(oids);
    }
}
