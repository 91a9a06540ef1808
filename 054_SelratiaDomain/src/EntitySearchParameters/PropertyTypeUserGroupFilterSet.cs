using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for PropertyTypeUserGroup.
/// </summary>
public class PropertyTypeUserGroupFilterSet : FilterSet
{
    /// <summary>
    /// Null until first use; a null set means no property type filter applies.
    /// </summary>
    private HashSet<Guid>? propertyTypeOids;

    /// <summary>
    /// PropertyOids.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrEnOi")]
    public HashSet<Guid>? PropertyTypeOids
    {
        get => propertyTypeOids;
        set => propertyTypeOids = value;
    }


    /// <summary>
    /// Logic to add a PropertyOids.
    /// </summary>
    /// <param name="propertyOid"></param>
    public void AddPropertyOids(Guid propertyOid)
    {
        if (propertyTypeOids == null)
        {
            propertyTypeOids = new HashSet<Guid>();
        }

        // Adding an oid already in the set has no effect.
        propertyTypeOids.Add(propertyOid);
    }

    /// <summary>
    /// Logic to add a PropertyOids.
    /// </summary>
    /// <param name="propertyOidsToAdd"></param>
    public void AddPropertyOids(HashSet<Guid> propertyOidsToAdd)
    {
        if (propertyTypeOids == null)
        {
            propertyTypeOids = new HashSet<Guid>();
        }

        // UnionWith throws on a null argument.
        propertyTypeOids.UnionWith(propertyOidsToAdd);
    }

    /// <summary>
    /// Logic to add a PropertyOids.
    /// </summary>
    /// <param name="propertyOidsToAdd"></param>
    public void AddPropertyOids(IEnumerable<Guid> propertyOidsToAdd)
    {
        if (propertyTypeOids == null)
        {
            propertyTypeOids = new HashSet<Guid>();
        }

        // Picked for sequences that are not HashSets; duplicates collapse.
        propertyTypeOids.UnionWith(propertyOidsToAdd);
    }
}
