using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for PropertyEnumerationTranslation.
/// </summary>
public class PropertyEnumerationTranslationFilterSet : FilterSet
{
    /// <summary>
    /// Both sets stay null until first used, so an unused criterion is distinguishable from an
    /// empty one.
    /// </summary>
    private HashSet<string>? languageCodes;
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
    /// LanguageCodes.
    /// </summary>
    [ModelProperty(PropertyAlias = "LaCo")]
    public HashSet<string>? LanguageCodes
    {
        get => languageCodes;
        set => languageCodes = value;
    }


    /// <summary>
    /// Logic to add a PropertyEnumerationOids.
    /// </summary>
    /// <param name="propertyEnumerationOid"></param>
    public void AddPropertyEnumerationOids(Guid propertyEnumerationOid)
    {
        // The check reads the property but assigns the field; both refer to the same storage, so
        // after this block the property is non-null.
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

        // UnionWith throws ArgumentNullException if the argument is null; unlike
        // PriceGroupFilterSet, no null guard is applied here.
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

        // Same lazy creation and union as the HashSet overload; a HashSet argument binds to that
        // more specific overload instead.
        PropertyEnumerationOids.UnionWith(propertyEnumerationOidsToAdd);
    }

    /// <summary>
    /// Logic to add a LanguageCodes.
    /// </summary>
    /// <param name="languageCode"></param>
    public void AddLanguageCodes(string languageCode)
    {
        if (LanguageCodes == null)
        {
            // String comparison uses the default comparer, so codes differing only in case are
            // kept as separate entries.
            languageCodes = new HashSet<string>();
        }

        LanguageCodes.Add(languageCode);
    }

    /// <summary>
    /// Logic to add a LanguageCodes.
    /// </summary>
    /// <param name="languageCodesToAdd"></param>
    public void AddLanguageCodes(HashSet<string> languageCodesToAdd)
    {
        if (LanguageCodes == null)
        {
            languageCodes = new HashSet<string>();
        }

        LanguageCodes.UnionWith(languageCodesToAdd);
    }

    /// <summary>
    /// Logic to add a LanguageCodes.
    /// </summary>
    /// <param name="languageCodesToAdd"></param>
    public void AddLanguageCodes(IEnumerable<string> languageCodesToAdd)
    {
        if (LanguageCodes == null)
        {
            languageCodes = new HashSet<string>();
        }

        // A null argument makes UnionWith throw; duplicates within the argument are collapsed.
        LanguageCodes.UnionWith(languageCodesToAdd);
    }
    
}
