/*
 * Represents one custom property value attached to a record, with its type model, record Oid,
 * optional sequence and display text. Every constructor forwards to the seven-argument one, which
 * alone assigns the fields. All other constructors create a fresh sequential Oid on the way, and
 * CreateNewGuids can replace it later.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQDomainCustomProperty
{
    /// <summary>
    /// Constructs a new domain custom property for one type custom property with a default value on one record type custom property.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="propertyValue"></param>
    public CQDomainCustomProperty(string id, string propertyValue) : this(
        SequentialGuidCreator.NewGuid(),
        id,
        Guid.Empty,
        null,
        propertyValue,
        null,
        null)
    {
        
    }

    /// <summary>
    /// Takes the type id from the type model, falling back to "" when it is null. It also gives
    /// RecordOid a new sequential Guid, so both Oid and RecordOid are fresh.
    /// </summary>
    public CQDomainCustomProperty(
        string newPropertyValue,
        CustomPropertyTypeReadOnlyModel type)
        : this(
            type.PropertyTypeId ?? "",
            SequentialGuidCreator.NewGuid(),
            null,
            newPropertyValue,
            type,
            null)
    {
    }

    /// <summary>
    /// Copies type, value and display text from a read-write model; like the previous constructor,
    /// it generates a new RecordOid.
    /// </summary>
    public CQDomainCustomProperty(CustomPropertyReadWriteModel property)
        : this(
            property.Type.PropertyTypeId ?? "",
            SequentialGuidCreator.NewGuid(),
            null,
            property.PropertyValue,
            property.Type,
            property.DisplayValue())
    {
    }

    public CQDomainCustomProperty(
        string newPropertyTypeId,
        Guid newRecordOid,
        int? newRecordSequence,
        string? newPropertyValue,
        CustomPropertyTypeReadOnlyModel type,
        string? displayValue)
        : this(
            SequentialGuidCreator.NewGuid(),
            newPropertyTypeId,
            newRecordOid,
            newRecordSequence,
            newPropertyValue,
            type,
            displayValue)
    {
    }

    public CQDomainCustomProperty(
        Guid newOid,
        string newPropertyTypeId,
        Guid newRecordOid,
        int? newRecordSequence,
        string? newPropertyValue,
        CustomPropertyTypeReadOnlyModel type,
        string? displayValue)
    {
        Oid = newOid;
        PropertyTypeId = newPropertyTypeId;
        RecordOid = newRecordOid;
        RecordSequence = newRecordSequence;
        PropertyValue = newPropertyValue;
        Type = type;
        DisplayValue = displayValue;
    }

    public Guid Oid { get; set; }
    public Guid RecordOid { get; set; }
    public int? RecordSequence { get; set; }
    public string? PropertyValue { get; set; }
    public string? PropertyTypeId { get; set; }
    /// <summary>
    /// Get-only, so the display text fixed at construction cannot change afterwards.
    /// </summary>
    public string? DisplayValue { get; }

    public CustomPropertyTypeReadOnlyModel Type { get; set; }

    /// <summary>
    /// Replaces only Oid; RecordOid, value and type stay as they were.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();
    }
}
