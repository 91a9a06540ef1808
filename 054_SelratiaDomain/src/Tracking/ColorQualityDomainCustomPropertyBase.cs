/*
 * Holds a custom property's Oid, tracking state and value, either backed by a
 * CustomPropertyReadWriteModel or by raw type-id and value strings when there is no model. The
 * getters prefer the model and fall back to private fields, but setting the value requires a
 * model. The parameterless constructor checks DataLoadingContext and DeserializationContext:
 * outside loading, and when not deserializing, it assigns a new sequential guid. Every other
 * constructor chains through it and then overwrites Oid. Static helpers convert to read-write or
 * read-only models and throw when the type is missing.
 */
using System;
using System.Linq;
using System.Security.Claims;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Tracking;

/// <summary>
/// Has as little a footprint as possible, needs to be faster loading than everything else in CQ.
/// </summary>
public abstract class ColorQualityDomainCustomPropertyBase
{
    /// <summary>
    /// The fallback value, read only when there is no model; the setter keeps it in step with the
    /// model.
    /// </summary>
    private string propertyValue;
    private string propertyTypeId;
    /// <summary>
    /// The initializer runs in every case, even during loading, so the state starts as Added unless
    /// something changes it afterwards.
    /// </summary>
    public TrackingState TrackingState { get; set; } = TrackingState.Added;

    protected ColorQualityDomainCustomPropertyBase()
    {
        // While loading or deserializing, no guid is generated, so Oid stays Guid.Empty until it
        // is assigned.
        if (!DataLoadingContext.IsLoading)
        {
            this.TrackingState = TrackingState.Added;
            if (!DeserializationContext.IsDeserializing)
            {
                Oid = SequentialGuidCreator.NewGuid();
            }
        }
    }
    /// <summary>
    /// Generates a fresh sequential guid on each call, so objects built from the same model still
    /// get distinct Oids.
    /// </summary>
    protected ColorQualityDomainCustomPropertyBase(CustomPropertyReadWriteModel customPropertyReadWriteModel)
        : this(SequentialGuidCreator.NewGuid(), customPropertyReadWriteModel)
    { }
    /// <summary>
    /// A null model is accepted: the ?. chain turns the type id and the value into null instead of
    /// throwing.
    /// </summary>
    protected ColorQualityDomainCustomPropertyBase(Guid newOid, CustomPropertyReadWriteModel customPropertyReadWriteModel) 
        : this(newOid, customPropertyReadWriteModel, customPropertyReadWriteModel?.Type?.PropertyTypeId, customPropertyReadWriteModel?.PropertyValue)
    {}
    protected ColorQualityDomainCustomPropertyBase(Guid newOid, string propertyTypeId, string propertyValue)
        : this(newOid, null, propertyTypeId, propertyValue)
    {        
    }
    /// <summary>
    /// this() runs first and may generate a guid, which the explicit newOid then replaces.
    /// </summary>
    protected ColorQualityDomainCustomPropertyBase(Guid newOid, CustomPropertyReadWriteModel customPropertyReadWriteModel, string propertyTypeId, string propertyValue)
        : this()
    {
        this.Oid = newOid;
        this.CustomPropertyReadWriteModel = customPropertyReadWriteModel;
        this.propertyTypeId = propertyTypeId;
        this.propertyValue = propertyValue;
    }

    public Guid Oid { get; set; }
    public CustomPropertyReadWriteModel CustomPropertyReadWriteModel { get; set; }
    public string PropertyValue
    {
        // For example, with a model whose value is "" and a field holding "x", the result is "";
        // only a null model or a null model value falls back to the field.
        get => CustomPropertyReadWriteModel?.PropertyValue ?? propertyValue;
        // Throws when there is no model, so an object built from raw strings cannot have its value
        // changed. A null value is stored as "" in the model but as null in the field.
        set
        {
            if (CustomPropertyReadWriteModel == null)
            {
                throw new Exception("Model missing");
            }
            CustomPropertyReadWriteModel.PropertyValue = value ?? "";
            propertyValue = value;

        }
    }

    /// <summary>
    /// Reads the model's type id first and falls back to the constructor's raw propertyTypeId.
    /// </summary>
    public string PropertyTypeId => CustomPropertyReadWriteModel?.Type?.PropertyTypeId ?? propertyTypeId;

    public CustomPropertyTypeReadOnlyModel Type => CustomPropertyReadWriteModel?.Type;

    /// <summary>
    /// Only Oid is replaced; TrackingState changes only when the flag is true, so a Modified item
    /// keeps its state with false.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        this.Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    /// <summary>
    /// Throws when Type is null, naming the type id and value in the message; a null value becomes
    /// "".
    /// </summary>
    public static CustomPropertyReadWriteModel ToReadWrite(ColorQualityDomainCustomPropertyBase property)
    {
        return new CustomPropertyReadWriteModel(property.Type ?? throw new Exception($"PropertyType is null on '{property.PropertyTypeId} | {property.PropertyValue}'"), property.PropertyValue ?? "");
    }
    public static CustomPropertyReadOnlyModel ToReadOnly(ColorQualityDomainCustomPropertyBase property)
    {
        return new CustomPropertyReadOnlyModel((property.Type != null ?  property.Type.DisplayLabel() : throw new Exception($"PropertyType is null on '{property.PropertyTypeId} | {property.PropertyValue}'")), property.PropertyValue ?? "");
    }
    public override string ToString()
    {
        return PropertyTypeId + " | " + PropertyValue;
    }

    /// <summary>
    /// With no type, returns CustomPropertyValidation(true, null) without running any check.
    /// Otherwise the type validates the current value for the given principal.
    /// </summary>
    public CustomPropertyValidation Validate(ClaimsPrincipal claimsPrincipal)
    {
        if (null == this.Type)
        {
            return new CustomPropertyValidation(true, null);
        }
        return Type.Validate(claimsPrincipal, this.PropertyValue);
    }

    /// <summary>
    /// For normal or lookup enum kinds, maps the stored value to the matching enumeration's
    /// DisplayName. If nothing matches, the raw value is returned. If the DisplayName is null, the
    /// result is "". SingleOrDefault throws if two enumerations share the value.
    /// </summary>
    public string DisplayValue()
    {
        if (Type != null && (Type.IsNormalEnumKind() || Type.IsLookupEnumKind()))
        {
            var enumerator = Type.PropertyEnumerations?.SingleOrDefault(p => p.PropertyValue == PropertyValue);
            if (enumerator == null)
            {
                return PropertyValue ?? "";
            }

            return enumerator.DisplayName ?? "";
        }
        else
        {
            return PropertyValue ?? "";
        }
    }
}
