/*
 * Attaches a custom property (a type plus a value) to one color-quality record by its oid, and
 * turns it into a classic Property row for that record. Every constructor ends in the base class,
 * which stores the read-write model and gives the object an Oid. The convenience constructors
 * build the model from a type and a value string.
 */
using System;
using System.Text.Json.Serialization;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Tracking;

public class ColorQualityDomainCustomProperty : ColorQualityDomainCustomPropertyBase
{
    [JsonConstructor]
    public ColorQualityDomainCustomProperty() : base()
    {
        
    }
    /// <summary>
    /// Copies ColorQualityOid and shares the same model instance, but the base gives the copy a new
    /// sequential Oid. Throws ArgumentNullException when the source has no model.
    /// </summary>
    public ColorQualityDomainCustomProperty(ColorQualityDomainCustomProperty customPropertyReadWriteModel)
        :this(customPropertyReadWriteModel.ColorQualityOid, customPropertyReadWriteModel.CustomPropertyReadWriteModel ?? throw new ArgumentNullException("CustomPropertyReadWriteModel"))
    { }

    public ColorQualityDomainCustomProperty(Guid colorQualityOid, CustomPropertyReadWriteModel customPropertyReadWriteModel)
        : base(customPropertyReadWriteModel)
    {
        ColorQualityOid = colorQualityOid;
    }
    
    public ColorQualityDomainCustomProperty(Guid colorQualityOid, Guid newOid, CustomPropertyReadWriteModel customPropertyReadWriteModel)
        : base(newOid, customPropertyReadWriteModel)
    {
        ColorQualityOid = colorQualityOid;
    }
    /// <summary>
    /// The record oid starts as Guid.Empty and must be set through ColorQualityOid later.
    /// </summary>
    public ColorQualityDomainCustomProperty(string propertyValue, CustomPropertyTypeReadOnlyModel customPropertyTypeReadOnlyModel)
        : this(Guid.Empty, new CustomPropertyReadWriteModel(customPropertyTypeReadOnlyModel, propertyValue))
    { }

    public ColorQualityDomainCustomProperty(Guid colorQualityOid, string propertyValue, CustomPropertyTypeReadOnlyModel customPropertyTypeReadOnlyModel)
        : this(colorQualityOid, new CustomPropertyReadWriteModel(customPropertyTypeReadOnlyModel, propertyValue))
    { }

    public Guid ColorQualityOid { get; set; }

    /// <summary>
    /// The argument, not the ColorQualityOid property, fills both ColorQualityOid and RecordOid,
    /// and JobMeasurementOid is left null. Type id and value come through the base getters, so the
    /// model's values win over the fallback fields.
    /// </summary>
    public Property ToClassicProperty(Guid colorQualityOid)
    {
        return new Property()
        {
            PropertyTypeId = this.PropertyTypeId,
            PropertyValue = this.PropertyValue,
            Oid = this.Oid,
            
            ColorQualityOid = colorQualityOid,
            JobMeasurementOid = null,
            RecordOid = colorQualityOid
            
        };
    }
}
