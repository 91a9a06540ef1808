/*
 * Holds one custom property value for a record and links it to either a ColorQuality or a
 * JobMeasurement owner. SetColorQuality and SetJobMeasurement each refuse to attach while the
 * other owner is set. Each one copies the owner's Oid into RecordOid, so RecordOid always follows
 * the current owner. The PropertyType navigation feeds DisplayValue, IsValid and the conversions
 * to read models, but its getter returns null while a save is in progress. The static helpers
 * convert between this entity, DomainCustomProperty and the CustomProperty read models.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Tracking;
using Selratia.Framework.SequentialGuids;
using System.Security.Claims;
using ColorQualityWrite = Selratia.Domain.DbEntities.ColorQualityAggregate.ColorQuality;
using JobMeasurementWrite = Selratia.Domain.DbEntities.ColorQualityAggregate.JobMeasurement;

namespace Selratia.Domain.DbEntities.CustomProperties;

public class Property : ModelBase, ICloneableDetailEntity, IDeletable, IReadOnlyPropertyCommon, IReadOnlyPropertyValuesCommon
{
    [ModelProperty(PropertyAlias = "PrTyId")]
    public string? PropertyTypeId
    {
        get => this.propertyTypeId;
        set => this.SetValuePersistent(ref this.propertyTypeId, value);
    }

    [ModelProperty(PropertyAlias = "ReOi")]
    public Guid RecordOid
    {
        get => this.recordOid;
        set => this.SetValuePersistent(ref this.recordOid, value);
    }

    [ModelProperty(PropertyAlias = "ReSe")]
    public int? RecordSequence
    {
        get => this.recordSequence;
        set => this.SetValuePersistent(ref this.recordSequence, value);
    }

    [ModelProperty(PropertyAlias = "PrVa")]
    public string? PropertyValue
    {
        get => this.propertyValue;
        set => this.SetValuePersistent(ref this.propertyValue, value);
    }

    [Transient(PropertyAlias = "DiVa")]
    public string? DisplayValue => (this.PropertyType?.DataTypeEnhanced?.IsNormalEnumKind == true || this.PropertyType?.DataTypeEnhanced?.IsLookupEnumKind == true)
        ? this.PropertyType?.PropertyEnumeration?.SingleOrDefault(p => p.PropertyValue == this.PropertyValue)?.DisplayLabel
        : this.PropertyValue;

    [ModelProperty(PropertyAlias = "PrTy")]
    public PropertyType? PropertyType
    {
        get
        {
            // While DataSavingContext.IsSaving is set, callers see no type. So DisplayValue falls
            // back to the raw value, IsValid returns true, and ToReadOnly throws.
            if (DataSavingContext.IsSaving)
            {
                return null;
            }

            return this.propertyType;
        }

        set => this.SetValue(ref this.propertyType, value);
    }

    [InterAggregateProperty(PropertyAlias = "IC")]
    public bool IsChecked
    {
        get => this.isChecked;
        set => this.SetValue(ref this.isChecked, value);
    }

    /// <summary>
    /// Sets the navigation and PropertyTypeId together so they agree; the argument must not be null
    /// because its id is read.
    /// </summary>
    public void SetPropertyType(PropertyType newPropertyType)
    {
        this.PropertyType = newPropertyType;
        PropertyTypeId = newPropertyType.PropertyTypeId;
    }

    /// <summary>
    /// Drops only the type navigation; PropertyTypeId keeps its value.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
        this.PropertyType = null;
    }

    public void SetColorQuality(ColorQualityWrite? aColorQuality)
    {
        // Either a non-empty JobMeasurementOid or a loaded JobMeasurement counts as attached.
        // Guid.Empty is treated as no owner.
        if ((JobMeasurementOid.HasValue && JobMeasurementOid.Value != Guid.Empty) ||
            JobMeasurement is not null)
        {
            throw new InvalidOperationException("Property already attached to JobMeasurement when trying to attach to ColorQuality.");
        }

        // A null argument detaches the property: ColorQualityOid becomes null and RecordOid
        // becomes Guid.Empty. Attaching to a different ColorQuality is allowed, because only the
        // JobMeasurement side is checked.
        this.ColorQuality = aColorQuality;
        this.ColorQualityOid = aColorQuality?.Oid;
        this.RecordOid = aColorQuality?.Oid ?? Guid.Empty;
    }

    public bool IsValid(ClaimsPrincipal claimsPrincipal)
    {
        // A property with no type, including during a save, counts as valid.
        return this.PropertyType?.IsValid(claimsPrincipal, this.PropertyValue)
            ?? true;
    }

    #region ColorQuality

    [ReverseNavigationProperty(PropertyAlias = "C")]
    public virtual ColorQualityWrite? ColorQuality
    {
        get => this.colorQuality;
        set => this.SetValuePersistent(ref this.colorQuality, value);
    }

    [ModelProperty(PropertyAlias = "CO")]
    public Guid? ColorQualityOid
    {
        get => this.colorQualityOid;
        set => this.SetValuePersistent(ref this.colorQualityOid, value);
    }

    public void SetJobMeasurement(JobMeasurementWrite? aJobMeasurement)
    {
        // Mirrors SetColorQuality: either a non-empty ColorQualityOid or a loaded ColorQuality
        // blocks the attach.
        if ((ColorQualityOid.HasValue && ColorQualityOid.Value != Guid.Empty) ||
            ColorQuality is not null)
        {
            throw new InvalidOperationException("Property already attached to ColorQuality when trying to attach to JobMeasurement.");
        }

        // Null detaches the property and resets RecordOid to Guid.Empty, as in SetColorQuality.
        this.JobMeasurement = aJobMeasurement;
        this.JobMeasurementOid = aJobMeasurement?.Oid;
        this.RecordOid = aJobMeasurement?.Oid ?? Guid.Empty;
    }

    [ReverseNavigationProperty(PropertyAlias = "JoMe")]
    public virtual JobMeasurementWrite? JobMeasurement
    {
        get => this.jobMeasurement;
        set => this.SetValuePersistent(ref this.jobMeasurement, value);
    }

    [ModelProperty(PropertyAlias = "JoMeOi")]
    public Guid? JobMeasurementOid
    {
        get => this.jobMeasurementOid;
        set => this.SetValuePersistent(ref this.jobMeasurementOid, value);
    }

    #endregion

    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Gives the entity a new sequential Oid only; RecordOid and the owner Oids keep pointing
        // at the old owner.
        Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    /// <summary>
    /// Deep clones a Property instance including all properties.
    /// </summary>
    public override T DeepClone<T>(ISerializationService? serializationService = null)
    {
        T clonedModel = base.DeepClone<T>();

        if (clonedModel is Property model)
        {
            // The clone is given this instance's PropertyType object, so both share one type.
            // During a save the getter returns null and the clone gets no type.
            model.PropertyType = this.PropertyType;
        }

        return clonedModel;
    }

    public void UncoupleItemsForExport()
    {
        // Only the navigation is cut; PropertyTypeId still names the type for the exported data.
        this.PropertyType = null;
    }

    /// <summary>
    /// These getters expose the stored fields through the read-only property interfaces without the
    /// type lookup.
    /// </summary>
    public Guid GetOid() => Oid;

    public string? GetPropertyTypeId() => this.PropertyTypeId;

    public Guid GetRecordOid() => this.RecordOid;

    public int? GetRecordSequence() => this.RecordSequence;

    public string? GetPropertyValue() => this.PropertyValue;

    public Guid? GetColorQualityOid() => this.ColorQualityOid;

    public Guid? GetJobMeasurementOid() => this.JobMeasurementOid;

    public static CustomPropertyReadWriteModel? ToReadWrite(DomainCustomProperty? property)
    {
        // A domain property without a Type cannot form a read-write model, so the result is null.
        if (property == null || property.Type == null)
        {
            return null;
        }

        // A null value becomes an empty string here, unlike the other overload, which passes it
        // through unchanged.
        return new CustomPropertyReadWriteModel(property.Type, property.PropertyValue ?? "");
    }

    public static CustomPropertyReadWriteModel ToReadWrite(Property property, IReadOnlyCollection<PropertyTypeUserGroup>? propertyTypeUserGroups, IReadOnlyCollection<PropertyEnumerationUserGroup>? propertyEnumerationUserGroups)
    {
        // The user groups go to PropertyType.ToReadOnly along with the property's type, which is
        // not checked for null here.
        return new CustomPropertyReadWriteModel(PropertyType.ToReadOnly(property.PropertyType, propertyTypeUserGroups, propertyEnumerationUserGroups), property.PropertyValue);
    }

    public static CustomPropertyReadOnlyModel ToReadOnly(Property property)
    {
        // Requires a loaded PropertyType; the null-forgiving access throws if the type is missing
        // or a save is in progress.
        return new CustomPropertyReadOnlyModel(property.PropertyType!.DisplayLabel, property.PropertyValue);
    }

    public static Property FromDomainCustomProperty(DomainCustomProperty domainCustomProperty)
    {
        // Copies only the record keys, the type id, the value and the tracking state. Oid, the
        // type navigation and both owner links stay unset.
        return new Property
        {
            RecordOid = domainCustomProperty.RecordOid,
            RecordSequence = domainCustomProperty.RecordSequence,
            PropertyTypeId = domainCustomProperty.PropertyTypeId,
            PropertyValue = domainCustomProperty.PropertyValue,
            TrackingState = domainCustomProperty.TrackingState,
        };
    }

    private string? propertyTypeId;
    private Guid recordOid;
    private int? recordSequence;
    private string? propertyValue;
    private PropertyType? propertyType;
    private bool isChecked;

    /// <summary>
    /// Through the Set methods only one of these two owner pairs is set at a time, but the public
    /// property setters do not check this.
    /// </summary>
    private ColorQualityWrite? colorQuality;
    private Guid? colorQualityOid;

    private JobMeasurementWrite? jobMeasurement;
    private Guid? jobMeasurementOid;
}
