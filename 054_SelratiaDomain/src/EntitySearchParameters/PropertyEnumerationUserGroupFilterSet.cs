using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for PropertyEnumerationUserGroup.
/// </summary>
public class PropertyEnumerationUserGroupFilterSet : FilterSet
{
    /// <summary>
    /// Null until an Add method or the setter runs, meaning no enumeration filter applies.
    /// </summary>
    private HashSet<Guid>? propertyEnumerationOids;

    /// <summary>
    /// PropertyEnumerationOids.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrEnOi")]
    public HashSet<Guid>? PropertyEnumerationOids
    {
        get => propertyEnumerationOids;
        set => propertyEnumerationOids = value;
    }


    /// <summary>
    /// Logic to add a PropertyEnumerationOids.
    /// </summary>
    /// <param name="propertyEnumerationOid"></param>
    public void AddPropertyEnumerationOids(Guid propertyEnumerationOid)
    {
        // The property and the field share storage, so assigning the field makes the following
        // property access non-null.
        if (PropertyEnumerationOids == null)
        {
            propertyEnumerationOids = new HashSet<Guid>();
        }

        PropertyEnumerationOids.Add(propertyEnumerationOid);
    }

    /// <summary>
    /// Logic to add a PropertyEnumerationOids.
    /// </summary>
    /// <param name="propertyEnumerationOidsToAdd"></param>
    public void AddPropertyEnumerationOids(HashSet<Guid> propertyEnumerationOidsToAdd)
    {
        if (PropertyEnumerationOids == null)
        {
            propertyEnumerationOids = new HashSet<Guid>();
        }

        // UnionWith throws on a null argument; ids already present are ignored.
        PropertyEnumerationOids.UnionWith(propertyEnumerationOidsToAdd);
    }

    /// <summary>
    /// Logic to add a PropertyEnumerationOids.
    /// </summary>
    /// <param name="propertyEnumerationOidsToAdd"></param>
    public void AddPropertyEnumerationOids(IEnumerable<Guid> propertyEnumerationOidsToAdd)
    {
        if (PropertyEnumerationOids == null)
        {
            propertyEnumerationOids = new HashSet<Guid>();
        }

        // Chosen for non-HashSet sequences; duplicate ids in the input collapse to one entry.
        PropertyEnumerationOids.UnionWith(propertyEnumerationOidsToAdd);
    }
}
