using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Base criteria shared by entity searches: primary keys, names, navigation and wildcard switches,
/// custom-property exclusion and paging. As with the extended set, a null collection means no
/// criterion was given.
/// </summary>
public class FilterSet
{
    public FilterSet() { }

    public FilterSet(Guid guid)
    {
        AddPrimaryKeys(guid);
    }

    public FilterSet(IEnumerable<Guid> guids)
    {
        AddPrimaryKeys(guids);
    }

    /// <summary>
    /// Left null until a key is added, so "no key filter" can be told apart from an empty set.
    /// </summary>
    private HashSet<Guid> primaryKeys;

    /// <summary>
    /// Primary keys of an object
    /// </summary>
    [ModelProperty(PropertyAlias = "PrKe")]
    public HashSet<Guid> PrimaryKeys
    {
        get => primaryKeys;
        set => primaryKeys = value;
    }

    private HashSet<string> names;

    /// <summary>
    /// Names of an object
    /// </summary>
    [ModelProperty(PropertyAlias = "Na")]
    public HashSet<string> Names
    {
        get => names;
        set => names = value;
    }

    /// <summary>
    /// Homing in search. The search should return child folders with objects in it.
    /// </summary>
    [ModelProperty(PropertyAlias = "FoNa")]
    public bool ForNavigation { get; set; }

    /// <summary>
    /// Search which excludes child folders in return value.
    /// </summary>
    [ModelProperty(PropertyAlias = "FoNaExChFo")]
    public bool ForNavigationAndExcludeChildFolders { get; set; }

    private bool wildcardSearch;

    /// <summary>
    /// Use a wildcard in the search for name containment
    /// </summary>
    [ModelProperty(PropertyAlias = "WS")]
    public bool WildcardSearch
    {
        get => wildcardSearch;
        set => wildcardSearch = value;
    }

    private bool excludeCustomProperties;

    /// <summary>
    /// This will exclude custom properties when null values are returned
    /// </summary>
    [ModelProperty(PropertyAlias = "ExCuPr")]
    public bool ExcludeCustomProperties
    {
        get => excludeCustomProperties;
        set => excludeCustomProperties = value;
    }

    private bool excludePrivateCustomProperties;

    /// <summary>
    /// This will exclude custom properties matching privacy values when null values are returned
    /// </summary>
    [ModelProperty(PropertyAlias = "ExPrCuPr")]
    public bool ExcludePrivateCustomProperties
    {
        get => excludePrivateCustomProperties;
        set => excludePrivateCustomProperties = value;
    }

    private int? maxResults;

    /// <summary>
    /// Maximum number of results to include in batch
    /// </summary>
    [ModelProperty(PropertyAlias = "MaRe")]
    public int? MaxResults
    {
        get => maxResults;
        set => maxResults = value;
    }

    private int? skipResults;

    /// <summary>
    /// Number of results to skip at start of batch - use to offset results pulled from query.  Allows paginated fetch without pulling all data into memory.
    /// </summary>
    [ModelProperty(PropertyAlias = "SkipRe")]
    public int? SkipResults
    {
        get => skipResults;
        set => skipResults = value;
    }

    /// <summary>
    /// Creates the set on first use; adding a key that is already present has no effect.
    /// </summary>
    public void AddPrimaryKeys(Guid primaryKey)
    {
        if (primaryKeys == null)
        {
            primaryKeys = [];
        }

        primaryKeys.Add(primaryKey);
    }

    /// <summary>
    /// UnionWith merges the keys and drops duplicates; a null sequence throws ArgumentNullException
    /// after the empty set has already been assigned.
    /// </summary>
    public void AddPrimaryKeys(IEnumerable<Guid> oids)
    {
        if (primaryKeys == null)
        {
            primaryKeys = [];
        }

        primaryKeys.UnionWith(oids);
    }

    public void AddNames(string name)
    {
        if (names == null)
        {
            names = [];
        }

        names.Add(name);
    }

    /// <summary>
    /// Names are compared with the default string comparer, so names differing only in case are
    /// kept as separate entries.
    /// </summary>
    public void AddNames(IEnumerable<string> namesToAdd)
    {
        if (names == null)
        {
            names = [];
        }

        names.UnionWith(namesToAdd);
    }
}
