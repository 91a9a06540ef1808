/*
 * Describes each kind of attribute and keeps static lookups of every registered kind, keyed by
 * Oid, implementation type, type name and parameter type. The private constructor fills these
 * lookups as each instance is created, and the static getters read them. Instance members classify
 * the implementation type by reflection and cache most answers. Permission checks filter the
 * ordered catalogue lists offered to a user.
 */
using System.Diagnostics;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Permissions;

namespace Selratia.Domain.Constants.Attributes;

public partial class AttributeType : IAttributeType
{
    #region ctor & init

    /// <summary>
    /// Every instance registers itself in the static lookups, so instances can only come from the
    /// catalogue fields in AttributeType.Catalogue.cs, and the lookups are complete only after type initialization.
    /// </summary>
    private AttributeType(AttributeTypeCore attribTypeCore, Type attributeType, bool isTargetSelectable = false,
        AttributeType parameterParent = null, Type parameterType = null,
        AttributeTag[] tags = null, Permission permission = null)
    {
        Norm = attribTypeCore.Norm;
        IsTargetSelectable = isTargetSelectable;
        AttributeOid = attribTypeCore.AttributeOid;
        AttributeImplementationType = attributeType;
        AttributeLevel = GetAttributeLevel(attributeType);
        ParameterParentAttributeType = parameterParent;
        ParameterType = parameterType;
        // The closures read attribTypeCore each time DisplayName or ToolTip is accessed, instead
        // of keeping a value taken at construction.
        DisplayNameDelegate = () => attribTypeCore.DisplayName;
        ToolTipDelegate = () => attribTypeCore.ToolTip;
        Tags = tags ?? Array.Empty<AttributeTag>();
        Permission = permission;

        // Properties are assigned before the duplicate checks, so a rejected instance is still
        // fully initialized but left out of every lookup, and the first registration for that Oid
        // or type stays in place.
        if (AllAttributes.ContainsKey(AttributeOid))
        {
            Trace.TraceError("Duplicate Oid: '{0}'", AttributeOid);
            return;
        }

        if (AllAttributesReverse.ContainsKey(attributeType))
        {
            Trace.TraceError("Duplicate attribute type: '{0}'", attributeType);
            return;
        }

        // All three lookups are filled together, so a registered Oid, implementation type and type
        // name always resolve to the same instance.
        AllAttributes.Add(AttributeOid, this);
        AllAttributesByTypeName.Add(attributeType.Name, this);
        AllAttributesReverse.Add(attributeType, AttributeOid);

        // Only attributes that take parameters are reachable through the parameter-type lookup.
        if (parameterType != null)
        {
            AllAttributesWithParameters.Add(parameterType, this);
        }
    }

    /// <summary>
    /// Exactly one of the five level interfaces must match. A type implementing only IJobAttr
    /// yields Job; one implementing both IJobEvalAttr and IJobAttr throws. A null type matches
    /// nothing, because IsAssignableFrom(null) is false, so it throws the "does not implement"
    /// error with "?" as its name. Because the constructor calls this, the exception comes out of
    /// the constructor.
    /// </summary>
    private static LimitLevelTypeEnum GetAttributeLevel(Type attributeType)
    {
        IList<LimitLevelTypeEnum> levelTypes = new List<LimitLevelTypeEnum>();

        if (typeof(Selratia.Domain.Attributes.Levels.IJobMeasEvalAttr).IsAssignableFrom(attributeType))
        {
            levelTypes.Add(LimitLevelTypeEnum.JobMeasurementEvaluation);
        }
        if (typeof(Selratia.Domain.Attributes.Levels.IJobSequenceEvalAttr).IsAssignableFrom(attributeType))
        {
            levelTypes.Add(LimitLevelTypeEnum.SequenceEvaluation);
        }
        if (typeof(Selratia.Domain.Attributes.Levels.IJobMeasEvalStatisticsAttr).IsAssignableFrom(attributeType))
        {
            levelTypes.Add(LimitLevelTypeEnum.MeasurementEvaluationStatistics);
        }
        if (typeof(Selratia.Domain.Attributes.Levels.IJobEvalAttr).IsAssignableFrom(attributeType))
        {
            levelTypes.Add(LimitLevelTypeEnum.JobEvaluation);
        }
        if (typeof(Selratia.Domain.Attributes.Levels.IJobAttr).IsAssignableFrom(attributeType))
        {
            levelTypes.Add(LimitLevelTypeEnum.Job);
        }

        if (levelTypes.Count > 1)
        {
            throw new InvalidOperationException("Type '" + (attributeType?.Name ?? "?") + "' does implement more than one level-interface. This is not allowed.");
        }

        if (levelTypes.Count == 0)
        {
            throw new InvalidOperationException("Type '" + (attributeType?.Name ?? "?") + "' does not implement one of the necessary interfaces.");
        }

        return levelTypes[0];
    }

    /// <summary>
    /// Returns null for an Oid that was never registered.
    /// </summary>
    public static AttributeType GetAttributeType(Guid attributeId)
    {
        return AllAttributes.TryGetValue(attributeId, out var attributeType) ? attributeType : null;
    }

    /// <summary>
    /// Guid.Empty stands for an unregistered type; the overload below relies on it to return null.
    /// </summary>
    public static Guid GetAttributeTypeOid(Type attributeType)
    {
        return AllAttributesReverse.TryGetValue(attributeType, out var oid) ? oid : Guid.Empty;
    }

    public static AttributeType GetAttributeType(Type attributeType)
    {
        var oid = GetAttributeTypeOid(attributeType);
        return oid != Guid.Empty ? GetAttributeType(oid) : null;
    }

    public static Guid GetAttributeTypeOid<T>() => GetAttributeTypeOid(typeof(T));

    /// <summary>
    /// Scans every attribute that has parameters and compares ParameterType, instead of using the
    /// dictionary lookup that TryGetFromParameterType performs.
    /// </summary>
    public static AttributeType GetAttributeTypeByParameterType(Type parameterType) => AllAttributesWithParameters.Values.FirstOrDefault(x => x.ParameterType == parameterType);

    #endregion

    #region IAttributeCoreType

    public Guid AttributeOid { get; }

    private string myAttributeId;
    /// <summary>
    /// Guid's default format is lowercase hex with hyphens, so this caches the same text in
    /// uppercase.
    /// </summary>
    public string GetAttributeId() => myAttributeId ??= $"{AttributeOid}".ToUpperInvariant();

    public Type AttributeImplementationType { get; }

    public string GetFieldName() => AttributeImplementationType.Name;

    private bool? myIsNumberWithPrecision;

    /// <summary>
    /// The nullable cache is filled on the first call, and a false result is cached too, because
    /// false is a non-null value.
    /// </summary>
    public bool IsNumberWithPrecision()
        => myIsNumberWithPrecision ??= typeof(AttributeCore<double>).IsAssignableFrom(AttributeImplementationType)
                                       || typeof(AttributeCore<double?>).IsAssignableFrom(AttributeImplementationType)
                                       || typeof(AttributeCore<AttrResultCompoundDouble>).IsAssignableFrom(
                                           AttributeImplementationType);

    private bool? myIsNumerical;

    /// <summary>
    /// Numerical covers every precision-number type, plus int, int? and the compound int result.
    /// </summary>
    public bool IsNumerical() =>
        myIsNumerical ??= IsNumberWithPrecision()
                          || typeof(AttributeCore<int>).IsAssignableFrom(AttributeImplementationType)
                          || typeof(AttributeCore<int?>).IsAssignableFrom(AttributeImplementationType)
                          || typeof(AttributeCore<AttrResultCompoundInt>).IsAssignableFrom(AttributeImplementationType);

    private bool? myIsLimit;

    public bool IsLimit() => myIsLimit ??= typeof(ILimitAttribute).IsAssignableFrom(AttributeImplementationType);

    private bool? myIsDateTime;
    public bool IsDateTime() => myIsDateTime ??= typeof(AttributeCore<DateTime?>).IsAssignableFrom(AttributeImplementationType);

    #endregion
    public LimitLevelTypeEnum AttributeLevel { get; }

    public AttributeType ParameterParentAttributeType { get; }
    public Type ParameterType { get; }

    private Func<string> DisplayNameDelegate { get; }
    public string DisplayName => DisplayNameDelegate();

    private Func<string> ToolTipDelegate { get; }
    public string ToolTip => ToolTipDelegate();

    public TechnicalNorm Norm { get; }
    public bool IsTargetSelectable { get; }
    // Used for UserSettings
    public AttributeTag[] Tags { get; }
    private Permission Permission { get; }

    // Caution, Feature flags may not be evaluated here, 
    // It would lead to a endless loop because of the Microsoft FeatureFlag library counts feature flag evaluation
    public bool IsAllowed(ClaimsPrincipal claimsPrincipal)
    {

        // ReSharper disable once AssignNullToNotNullAttribute
        return Permission == null || claimsPrincipal.HasColibriPermission(Permission);
    }

    /// <summary>
    /// The parent parameter attribute formats with its own ToString, so its fields appear nested
    /// inside this string. A null parent or parameter type leaves an empty segment.
    /// </summary>
    public override string ToString() => $"{AttributeOid}|{AttributeImplementationType.Name}|{AttributeLevel}|{ParameterParentAttributeType}|{ParameterType?.Name}";

    /// <summary>
    /// This is not cached, so the reflection check runs on every access.
    /// </summary>
    public bool IsPassedDecisionAttribute => typeof(IAttributeCoreTyped<AttrResultCompoundNullableBoolean>).IsAssignableFrom(AttributeImplementationType);

    #region static methods for IAttributeCore instances
    /// <summary>
    /// The key is the exact runtime type, so a subclass of a registered implementation type gives
    /// Guid.Empty.
    /// </summary>
    public static Guid GetOid(IAttributeCore attributeCore) => AllAttributesReverse.TryGetValue(attributeCore.GetType(), out var guid) ? guid : Guid.Empty;
    public static AttributeType TryGetFromParameterType<TParams>() where TParams : IAttributeParameters
        => TryGetFromParameterType(typeof(TParams));

    public static AttributeType TryGetFromParameterType(Type typeOfAttributeParameters) =>
        AllAttributesWithParameters.TryGetValue(typeOfAttributeParameters, out var attributeType) ? attributeType : null;

    /// <summary>
    /// Names are the implementation type's simple Name without its namespace, matching the key used
    /// in the constructor.
    /// </summary>
    public static AttributeType TryGetFromName(string name)
=>
        AllAttributesByTypeName.TryGetValue(name, out var attributeType) ? attributeType : null;

    /// <summary>
    /// Pairs each measured attribute with its Delta counterpart. NormalizedX and NormalizedY share
    /// DeltaX and DeltaY with X and Y, and every other attribute gives null.
    /// </summary>
    public AttributeType GetLinkedLimitProvider() => ReferenceEquals(this, L) ? DeltaL :
        ReferenceEquals(this, A) ? DeltaA :
        ReferenceEquals(this, B) ? DeltaB :
        ReferenceEquals(this, C) ? DeltaC :
        ReferenceEquals(this, H) ? DeltaH :
        ReferenceEquals(this, X) ? DeltaX :
        ReferenceEquals(this, Y) ? DeltaY :
        ReferenceEquals(this, Z) ? DeltaZ :
        ReferenceEquals(this, NormalizedX) ? DeltaX :
        ReferenceEquals(this, NormalizedY) ? DeltaY :
        null;

    public bool IsTemperature() => ReferenceEquals(this, SurfaceTemperature) || ReferenceEquals(this, AmbientTemperature);
    /// <summary>
    /// The permission filter runs first, then the numerical filter, and the order of the ordered
    /// list is kept.
    /// </summary>
    public static AttributeType[] GetOrderedNumericalAttributeTypesForUserSelection(ClaimsPrincipal claimsPrincipal, AttributeTypeListEnum attributeTypeListEnum)
        => GetOrderedAttributeTypesForUserSelection(claimsPrincipal, attributeTypeListEnum).Where(i => i.IsNumerical()).ToArray();
    internal static IReadOnlyCollection<AttributeType> GetAllAttributeTypesForRegistration()
        => AllAttributes.Values;
    #endregion

    #region IOrderUserSelection

    #region static methods

    // Note: this requires permissions and therefore a ClaimsPrincipal.
    public static AttributeType[] GetOrderedAttributeTypesForUserSelection(ClaimsPrincipal claimsPrincipal, AttributeTypeListEnum attributeTypeListEnum)
    {
        // Each call builds a new array from the catalogue list, keeping its order and dropping
        // entries the principal may not see. Any enum value other than Printing or Industrial
        // throws.
        return attributeTypeListEnum switch
        {
            AttributeTypeListEnum.Printing => OrderedAttributeTypesForUserSelectionPrinting
                .Where(i => i.IsAllowed(claimsPrincipal)).ToArray(),
            AttributeTypeListEnum.Industrial => OrderedAttributeTypesForUserSelectionIndustrial.Where(i => i.IsAllowed(claimsPrincipal)).ToArray(),
            _ => throw new ArgumentOutOfRangeException(nameof(attributeTypeListEnum), attributeTypeListEnum, null)
        };
    }

    #endregion

    #endregion
}
