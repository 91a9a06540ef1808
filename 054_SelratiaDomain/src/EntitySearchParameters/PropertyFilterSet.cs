using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Defines the filter set for the property.
/// </summary>
public class PropertyFilterSet : FilterSet
{
    /// <summary>
    /// Gets or sets the PropertyValues as a dictionary (keys: PropertyTypeId, value: PropertyValue).
    /// </summary>
    [ModelProperty(PropertyAlias = "PrVa")]
    public Dictionary<string, string>? PropertyTypeIdValues { get => propertyTypeIdValues; set => propertyTypeIdValues = value; }

    /// <summary>
    /// Gets the PropertyTypeIds.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrTy")]
    public HashSet<string>? PropertyTypeIds { get => propertyTypeIds; set => propertyTypeIds = value; }

    /// <summary>
    /// Property type id record oid (keys: PropertyTypeId, value: PropertyRecordId).
    /// </summary>
    [ModelProperty(PropertyAlias = "PrRe")]
    public Dictionary<string, Guid>? PropertyTypeIdRecordOid { get => propertyTypeIdRecordOid; set => propertyTypeIdRecordOid = value; }

    /// <summary>
    /// Record PropertyValues.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReOi")]
    public HashSet<Guid>? RecordOids { get => recordOids; set => recordOids = value; }

    /// <summary>
    /// PropertyValues TableName.
    /// </summary>
    [ModelProperty(PropertyAlias = "TaNa")]
    public HashSet<string>? TableNames { get => tableNames; set => tableNames = value; }

    /// <summary>
    /// Private Property.
    /// </summary>
    [ModelProperty(PropertyAlias = "Pr")]
    public HashSet<bool?>? PrivateProperty { get => privateProperty; set => privateProperty = value; }

    /// <summary>
    /// Mandatory Property.
    /// </summary>
    [ModelProperty(PropertyAlias = "Ma")]
    public HashSet<bool?>? MandatoryProperty { get => mandatoryProperty; set => mandatoryProperty = value; }

    /// <summary>
    /// ColorQualityOids.
    /// </summary>
    [ModelProperty(PropertyAlias = "CQOid")]
    public HashSet<Guid>? ColorQualityOids
    {  
        get => colorQualityOids;
        set => colorQualityOids = value;
    }

    /// <summary>
    /// Every criterion starts as null and is only created by its Add method or setter, so null
    /// means the criterion is not applied.
    /// </summary>
    private Dictionary<string, string>? propertyTypeIdValues;
    private HashSet<string>? propertyTypeIds;
    private Dictionary<string, Guid>? propertyTypeIdRecordOid;
    private HashSet<Guid>? recordOids;
    private HashSet<string>? tableNames;
    private HashSet<bool?>? privateProperty;
    private HashSet<bool?>? mandatoryProperty;
    private HashSet<Guid>? colorQualityOids;

    /// <summary>
    /// Logic to add a PropertyTypeValues.
    /// </summary>
    /// <param name="newPropertyTypeId"></param>
    /// <param name="value"></param>
    public void AddPropertyTypeIdValues(string newPropertyTypeId, string value)
    {
        if (propertyTypeIdValues == null)
        {
            propertyTypeIdValues = new Dictionary<string, string>();
        }

        // Dictionary.Add throws ArgumentException if the property type id is already a key, so
        // each id can carry only one value.
        propertyTypeIdValues.Add(newPropertyTypeId, value);
    }

    /// <summary>
    /// Logic to add a PropertyTypeValues.
    /// </summary>
    /// <param name="newPropertyTypeIdValues"></param>
    public void AddPropertyTypeIdValues(Dictionary<string, string> newPropertyTypeIdValues)
    {
        if (this.propertyTypeIdValues == null)
        {
            this.propertyTypeIdValues = new Dictionary<string, string>();
        }

        foreach (var propertyTypeIdValue in newPropertyTypeIdValues)
        {
            // Throws on the first key already present; entries added before that key remain,
            // leaving a partial merge.
            propertyTypeIdValues.Add(propertyTypeIdValue.Key, propertyTypeIdValue.Value);
        }
    }

    /// <summary>
    /// Logic to add a PropertyTypeId.
    /// </summary>
    /// <param name="newPropertyTypeId"></param>
    public void AddPropertyTypeId(string newPropertyTypeId)
    {
        if (propertyTypeIds == null)
        {
            propertyTypeIds = new HashSet<string>();
        }

        // Unlike the dictionary adds, a repeated id is silently ignored here.
        propertyTypeIds.Add(newPropertyTypeId);
    }

    /// <summary>
    /// Logic to add a PropertyTypeIds.
    /// </summary>
    /// <param name="newPropertyTypeIds"></param>
    public void AddPropertyTypeIds(IList<string> newPropertyTypeIds)
    {
        if (propertyTypeIds == null)
        {
            propertyTypeIds = new HashSet<string>();
        }

        foreach (var newPropertyTypeId in newPropertyTypeIds)
        {
            // Added one by one; duplicates in the list or already in the set are skipped without
            // error.
            propertyTypeIds.Add(newPropertyTypeId);
        }
    }

    /// <summary>
    /// Logic to add a PropertyIdValues
    /// </summary>
    /// <param name="propertyTypeId"></param>
    /// <param name="recordOid"></param>
    public void AddPropertyTypeIdRecordOids(string propertyTypeId, Guid recordOid)
    {
        if (propertyTypeIdRecordOid == null)
        {
            propertyTypeIdRecordOid = new Dictionary<string, Guid>();
        }

        // Throws ArgumentException when the property type id already maps to a record oid.
        propertyTypeIdRecordOid.Add(propertyTypeId, recordOid);
    }

    /// <summary>
    /// Logic to add a PropertyIdValues
    /// </summary>
    /// <param name="propertyTypeIdRecordOids"></param>
    public void AddPropertyTypeIdRecordOids(Dictionary<string, Guid> propertyTypeIdRecordOids)
    {
        if (propertyTypeIdRecordOid == null)
        {
            propertyTypeIdRecordOid = new Dictionary<string, Guid>();
        }

        foreach (var propertyTypeIdRecordOidVar in propertyTypeIdRecordOids)
        {
            // A duplicate key throws midway, and entries copied before it are kept.
            propertyTypeIdRecordOid.Add(propertyTypeIdRecordOidVar.Key, propertyTypeIdRecordOidVar.Value);
        }
    }

    public void AddRecordOids(Guid recordOid)
    {
        if (recordOids == null)
        {
            recordOids = new HashSet<Guid>();
        }

        recordOids.Add(recordOid);
    }

    public void AddRecordOids(IEnumerable<Guid> oids)
    {
        if (recordOids == null)
        {
            recordOids = new HashSet<Guid>();
        }

        // UnionWith throws on a null sequence.
        recordOids.UnionWith(oids);
    }

    public void AddTableNames(string tableName)
    {
        if (tableNames == null)
        {
            tableNames = new HashSet<string>();
        }

        tableNames.Add(tableName);
    }

    /// <summary>
    /// Logic to add a Private.
    /// </summary>
    /// <param name="privateValue"></param>
    public void AddPrivate(bool? privateValue)
    {
        if (privateProperty == null)
        {
            // The set holds bool? so null can be a filter value of its own alongside true and
            // false.
            privateProperty = [];
        }

        // At most three distinct entries can exist: true, false and null.
        privateProperty.Add(privateValue);
    }

    /// <summary>
    /// Logic to add a Mandatory.
    /// </summary>
    /// <param name="mandatoryValue"></param>
    public void AddMandatory(bool? mandatoryValue)
    {
        if (mandatoryProperty == null)
        {
            mandatoryProperty = [];
        }

        // As with AddPrivate, null is stored as a distinct value rather than ignored.
        mandatoryProperty.Add(mandatoryValue);
    }

    /// <summary>
    /// Logic to add a ColorQualityOids.
    /// </summary>
    /// <param name="oids"></param>
    public void AddColorQualityOids(HashSet<Guid> oids)
    {
        if (colorQualityOids == null)
        {
            colorQualityOids = new HashSet<Guid>();
        }

        colorQualityOids.UnionWith(oids);
    }

    public void AddColorQualityOids(IEnumerable<Guid> oids)
    {
        if (colorQualityOids == null)
        {
            colorQualityOids = new HashSet<Guid>();
        }

        // Same effect as the HashSet overload; UnionWith throws if oids is null.
        colorQualityOids.UnionWith(oids);
    }
    public void AddColorQualityOid(Guid oid)
    {
        if (colorQualityOids == null)
        {
            colorQualityOids = new HashSet<Guid>();
        }

        colorQualityOids.Add(oid);
    }
}
