using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for PropertyType.
/// </summary>
public class PropertyTypeFilterSet : FilterSet
{
    /// <summary>
    /// Each criterion stays null until first added to or assigned, so null means unfiltered.
    /// </summary>
    private HashSet<string>? propertyTypeIds;
    private HashSet<string>? tableNames;
    private HashSet<bool?>? privateProperties;
    private HashSet<bool?>? mandatoryProperties;
    private HashSet<PropertyDataType>? propertyDataTypes;

    /// <summary>
    /// PropertyTypes.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrTyId")]
    public HashSet<string>? PropertyTypeIds
    {
        get => propertyTypeIds;
        set => propertyTypeIds = value;
    }

    /// <summary>
    /// TableName.
    /// </summary>
    [ModelProperty(PropertyAlias = "TaNa")]
    [Obsolete("will not work with multiples tables")]
    public HashSet<string>? TableNames
    {
        // Still readable and writable; the Obsolete attribute only makes the compiler warn at uses
        // outside this class.
        get => tableNames;
        set => tableNames = value;
    }

    /// <summary>
    /// Private Property.
    /// </summary>
    [ModelProperty(PropertyAlias = "Pr")]
    public HashSet<bool?>? PrivateProperties { get => privateProperties; set => privateProperties = value; }

    /// <summary>
    /// Mandatory Property.
    /// </summary>
    [ModelProperty(PropertyAlias = "Ma")]
    public HashSet<bool?>? MandatoryProperties { get => mandatoryProperties; set => mandatoryProperties = value; }

    /// <summary>
    /// Property Data Type.
    /// </summary>
    [ModelProperty(PropertyAlias = "Da")]
    public HashSet<PropertyDataType>? PropertyDataTypes { get => propertyDataTypes; set => propertyDataTypes = value; }

    /// <summary>
    /// Logic to add a PropertyTypeId.
    /// </summary>
    /// <param name="propertyTypeId"></param>
    public void AddPropertyTypeIds(string propertyTypeId)
    {
        if (propertyTypeIds == null)
        {
            propertyTypeIds = new HashSet<string>();
        }

        propertyTypeIds.Add(propertyTypeId);
    }

    /// <summary>
    /// Logic to add a PropertyTypeIds.
    /// </summary>
    /// <param name="ids"></param>
    public void AddPropertyTypeIds(IEnumerable<string> ids)
    {
        if (propertyTypeIds == null)
        {
            propertyTypeIds = new HashSet<string>();
        }

        // Duplicates are merged; a null sequence makes UnionWith throw.
        propertyTypeIds.UnionWith(ids);
    }

    public void AddTableNames(string tableName)
    {
        if (tableNames == null)
        {
            tableNames = new HashSet<string>();
        }

        // Lazy creation mirrors the other criteria; repeated names are stored once.
        tableNames.Add(tableName);
    }

    /// <summary>
    /// Logic to add a PrivateProperty.
    /// </summary>
    /// <param name="privateValue"></param>
    public void AddPrivate(bool? privateValue)
    {
        if (privateProperties == null)
        {
            // The collection expression creates an empty HashSet<bool?>, and null is a storable
            // value.
            privateProperties = [];
        }

        privateProperties.Add(privateValue);
    }

    /// <summary>
    /// Logic to add a MandatoryProperty.
    /// </summary>
    /// <param name="mandatoryValue"></param>
    public void AddMandatory(bool? mandatoryValue)
    {
        if (mandatoryProperties == null)
        {
            mandatoryProperties = [];
        }

        // True, false and null are the only possible distinct entries.
        mandatoryProperties.Add(mandatoryValue);
    }

    /// <summary>
    /// Logic to add a PropertyDataType.
    /// </summary>
    /// <param name="newPropertyDataType"></param>
    public void AddDataTypes(PropertyDataType newPropertyDataType)
    {
        // Wraps the single value so creation and merging stay in the collection overload.
        AddDataTypes(new[] { newPropertyDataType });
    }

    /// <summary>
    /// Logic to add a PropertyDataTypes.
    /// </summary>
    /// <param name="newPropertyDataTypes"></param>
    public void AddDataTypes(IEnumerable<PropertyDataType> newPropertyDataTypes)
    {
        if (propertyDataTypes == null)
        {
            propertyDataTypes = new HashSet<PropertyDataType>();
        }

        // Enum values are compared by numeric value, so a value already present is skipped.
        propertyDataTypes.UnionWith(newPropertyDataTypes);
    }
}
