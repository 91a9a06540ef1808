/*
 * Attaches a custom property to one job-measurement record by its oid, and turns it into a classic
 * Property row for that record. It mirrors the color-quality variant, with JobMeasurementOid in
 * place of ColorQualityOid. Constructors feed the base class, which stores the model and assigns a
 * sequential Oid unless one is given.
 */
using System;
using System.Text.Json.Serialization;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Tracking;

public class ColorQualityJobMeasurementDomainCustomProperty : ColorQualityDomainCustomPropertyBase
{
    [JsonConstructor]
    public ColorQualityJobMeasurementDomainCustomProperty() : base()
    {
        
    }

    /// <summary>
    /// Keeps JobMeasurementOid and shares the model reference, while the base generates a new Oid.
    /// Throws ArgumentNullException when the source has no model.
    /// </summary>
    public ColorQualityJobMeasurementDomainCustomProperty(ColorQualityJobMeasurementDomainCustomProperty colorQualityJobMeasurementDomainCustomProperty)
        : this(colorQualityJobMeasurementDomainCustomProperty.JobMeasurementOid, colorQualityJobMeasurementDomainCustomProperty.CustomPropertyReadWriteModel ?? throw new ArgumentNullException("CustomPropertyReadWriteModel"))
    { }


    /// <summary>
    /// Uses the given newOid as Oid; the guid generated by the base's parameterless constructor is
    /// overwritten.
    /// </summary>
    public ColorQualityJobMeasurementDomainCustomProperty(Guid newJobMeasurementOid, Guid newOid, CustomPropertyReadWriteModel customPropertyReadWriteModel)
        : base(newOid, customPropertyReadWriteModel)
    {
        JobMeasurementOid = newJobMeasurementOid;
    }


    public ColorQualityJobMeasurementDomainCustomProperty(Guid newJobMeasurementOid, CustomPropertyReadWriteModel customPropertyReadWriteModel)
        : base(customPropertyReadWriteModel)
    {
        JobMeasurementOid = newJobMeasurementOid;
    }

    public ColorQualityJobMeasurementDomainCustomProperty(Guid jobMeasurementOid, string propertyValue, CustomPropertyTypeReadOnlyModel customPropertyTypeReadOnlyModel)
        : this(jobMeasurementOid, new CustomPropertyReadWriteModel(customPropertyTypeReadOnlyModel, propertyValue))
    { }

    /// <summary>
    /// The job measurement oid starts as Guid.Empty and must be set later through
    /// JobMeasurementOid.
    /// </summary>
    public ColorQualityJobMeasurementDomainCustomProperty(string propertyValue, CustomPropertyTypeReadOnlyModel customPropertyTypeReadOnlyModel)
        : this(Guid.Empty, new CustomPropertyReadWriteModel(customPropertyTypeReadOnlyModel, propertyValue))
    { }


    public Guid JobMeasurementOid { get; set; }

    /// <summary>
    /// The argument, not the JobMeasurementOid property, fills JobMeasurementOid and RecordOid, and
    /// ColorQualityOid is null. The value comes from the base getter, which prefers the model.
    /// </summary>
    public Property ToClassicProperty(Guid jobMeasurementOid)
    {
        return new Property()
        {
            PropertyTypeId = this.PropertyTypeId,
            PropertyValue = this.PropertyValue,
            Oid = this.Oid,
            
            ColorQualityOid = null,
            JobMeasurementOid = jobMeasurementOid,
            RecordOid = jobMeasurementOid
            
        };
    }
}
