/*
 * Holds one custom property value attached to a record, identified by its own Oid, the owning
 * RecordOid and an optional RecordSequence, together with a TrackingState that starts as Added.
 * The value and type id come from the optional CustomPropertyReadWriteModel when one is present,
 * and otherwise from the readonly fields set at construction. The parameterized constructors lead
 * into the six-argument one, which first runs the parameterless constructor and then overwrites
 * every identity field.
 */
using System;
using System.Text.Json.Serialization;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Tracking;

public class DomainCustomProperty
{
    private readonly string? propertyTypeId;
    private readonly string? propertyValue;

    public TrackingState TrackingState { get; set; } = TrackingState.Added;

    /// <summary>
    /// During data loading this constructor leaves Oid at Guid.Empty and TrackingState at its
    /// initializer value. During deserialization it also skips creating a GUID, so the deserialized
    /// Oid is not replaced. Only a plain construction assigns a fresh sequential GUID here, and the
    /// six-argument constructor then overwrites it.
    /// </summary>
    [JsonConstructor]
    public DomainCustomProperty()
    {
        if (DataLoadingContext.IsLoading)
        {
            return;
        }

        TrackingState = TrackingState.Added;

        if (DeserializationContext.IsDeserializing)
        {
            return;
        }

        Oid = SequentialGuidCreator.NewGuid();
    }

    /// <summary>
    /// Gives the copy a new Oid while keeping the source's record link, sequence, model, type id
    /// and value.
    /// </summary>
    public DomainCustomProperty(DomainCustomProperty domainCustomProperty)
        : this(
            SequentialGuidCreator.NewGuid(),
            domainCustomProperty.RecordOid,
            domainCustomProperty.RecordSequence,
            domainCustomProperty.CustomPropertyReadWriteModel,
            domainCustomProperty.PropertyTypeId,
            domainCustomProperty.PropertyValue)
    {
    }

    public DomainCustomProperty(
        Property newProperty)
        : this(newProperty, newProperty.PropertyType.ToReadOnly(null, null))
    {
    }

    /// <summary>
    /// Keeps the Property's own Oid; a null PropertyValue becomes "" in the model.
    /// </summary>
    public DomainCustomProperty(Property newProperty, CustomPropertyTypeReadOnlyModel type)
        : this(
            newProperty.Oid,
            newProperty.RecordOid,
            newProperty.RecordSequence,
            new CustomPropertyReadWriteModel(type, newProperty.PropertyValue ?? ""),
            newProperty.PropertyTypeId,
            newProperty.PropertyValue)
    {
    }

    public DomainCustomProperty(
        string newPropertyValue,
        CustomPropertyTypeReadOnlyModel type)
        : this(new CustomPropertyReadWriteModel(type, newPropertyValue))
    { }

    /// <summary>
    /// Creates fresh GUIDs for both Oid and RecordOid and leaves RecordSequence null.
    /// </summary>
    public DomainCustomProperty(
        CustomPropertyReadWriteModel property)
        : this(
            SequentialGuidCreator.NewGuid(),
            SequentialGuidCreator.NewGuid(),
            null,
            property,
            property.Type.PropertyTypeId,
            property.PropertyValue)
    { }

    /// <summary>
    /// With no model, PropertyValue and PropertyTypeId come only from the fields set here.
    /// </summary>
    public DomainCustomProperty(
        string? newPropertyTypeId,
        Guid newRecordOid,
        int? newRecordSequence,
        string? newPropertyValue)
        : this(
            SequentialGuidCreator.NewGuid(),
            newRecordOid,
            newRecordSequence,
            null,
            newPropertyTypeId,
            newPropertyValue)
    { }

    public DomainCustomProperty(
        Guid newOid,
        Guid newRecordOid,
        int? newRecordSequence,
        string? propertyTypeId,
        string? propertyValue)
        : this(
            newOid,
            newRecordOid,
            newRecordSequence,
            null,
            propertyTypeId,
            propertyValue)
    { }


    public DomainCustomProperty(
        Guid newOid,
        Guid newRecordOid,
        int? newRecordSequence,
        CustomPropertyReadWriteModel? customPropertyReadWriteModel,
        string? propertyTypeId,
        string? propertyValue)
        : this()
    {
        Oid = newOid;
        RecordOid = newRecordOid;
        RecordSequence = newRecordSequence;
        CustomPropertyReadWriteModel = customPropertyReadWriteModel;
        this.propertyTypeId = propertyTypeId;
        this.propertyValue = propertyValue;
    }

    public Guid Oid { get; set; }
    public Guid RecordOid { get; set; }
    public int? RecordSequence { get; set; }

    /// <summary>
    /// The model's value takes precedence over the field. Without a model the setter drops the
    /// assignment, so the getter keeps returning the constructor value; with a model, null is
    /// stored as "".
    /// </summary>
    public string? PropertyValue
    {
        get => CustomPropertyReadWriteModel?.PropertyValue ?? propertyValue;
        set
        {
            if (CustomPropertyReadWriteModel is not null)
            {
                CustomPropertyReadWriteModel.PropertyValue = value ?? "";
            }
        }
    }

    /// <summary>
    /// Uses the model type's id first and falls back to the id given at construction.
    /// </summary>
    public string? PropertyTypeId => Type?.PropertyTypeId ?? propertyTypeId;

    /// <summary>
    /// Both display methods return null when there is no model.
    /// </summary>
    public string? DisplayValue()
    {
        return CustomPropertyReadWriteModel is not null
            ? SafeCustomPropertyDisplay.DisplayValue(CustomPropertyReadWriteModel)
            : null;
    }

    public string? DisplayLabel()
    {
        return CustomPropertyReadWriteModel?.Type.DisplayLabel();
    }

    public CustomPropertyTypeReadOnlyModel? Type => CustomPropertyReadWriteModel?.Type;

    public CustomPropertyReadWriteModel? CustomPropertyReadWriteModel { get; init; }

    /// <summary>
    /// Only Oid changes; RecordOid and RecordSequence still point to the same record, and
    /// TrackingState stays as it is unless setTrackingStateAdded is true.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }
}
