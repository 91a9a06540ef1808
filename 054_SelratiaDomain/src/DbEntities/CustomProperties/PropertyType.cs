/*
 * Holds one persisted custom property definition: its data type, value limits, regex, labels, sort
 * order, the Private and Mandatory flags, a parent link and the enumeration values that belong to
 * it. Each persisted property writes through SetValuePersistent under a short ModelProperty alias,
 * while Transient members are derived on read. Entity kinds are stored as a single string in
 * TableName and exposed as a list through CustomPropertiesTypes. Translated labels are guarded by
 * labelsLock and feed DisplayLabel. The implicit conversion and the ToReadOnly overloads turn the
 * entity into a CustomPropertyTypeReadOnlyModel, and only ToReadOnly carries user group Oids.
 */
using System.Globalization;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Synchronization;

namespace Selratia.Domain.DbEntities.CustomProperties;

public class PropertyType : ModelBase, IRoot, IDeletable, IReadOnlyPropertyType
{
    private string? propertyTypeId;
    private string? tableName;
    private PropertyDataType dataType;
    private string? minValue;
    private string? maxValue;
    private string? regEx;
    private string? defaultLabel;
    private int? sortOrder;
    private bool? _Private;
    private bool? mandatory;
    private string? defaultValue;
    private string? parentId;
    private ManualTrackingCollection<PropertyEnumeration>? propertyEnumeration;
    private Guid? containerOid;
    private string? parentValueRegEx;

    [ModelProperty(PropertyAlias = "PrTyId")]
    public string? PropertyTypeId
    {
        get { return propertyTypeId; }
        set { SetValuePersistent(ref propertyTypeId, value); }
    }

    [ModelProperty(PropertyAlias = "TaNa")]
    public string? TableName
    {
        get { return tableName; }
        set { SetValuePersistent(ref tableName, value); }
    }

    /// <summary>
    /// Has no backing field of its own: every get parses TableName and every set rewrites it.
    /// Editing the returned list in place therefore does not persist unless it is assigned back.
    /// </summary>
    [Transient(PropertyAlias = "CuPrTy")]
    public IList<CustomPropertiesType> CustomPropertiesTypes
    {
        get { return CustomPropertiesType.StringToList(TableName); }
        set { TableName = CustomPropertiesType.ListToString(value); }
    }

    public bool IsOfType(CustomPropertiesType customPropertiesType)
    {
        // Matches on Name only, so an empty TableName gives an empty list and false.
        return CustomPropertiesTypes.Any(x => x.Name == customPropertiesType.Name);
    }

    [ModelProperty(PropertyAlias = "DaTy")]
    public PropertyDataType DataType
    {
        get { return dataType; }
        set { SetValuePersistent(ref dataType, value); }
    }

    [Transient(PropertyAlias = "DaTyEn")]
    public PropertyDataTypeEnhanced DataTypeEnhanced => PropertyDataTypeEnhanced.FromEnumOrDefault(DataType);

    [ModelProperty(PropertyAlias = "MiVa")]
    public string? MinValue
    {
        get { return minValue; }
        set { SetValuePersistent(ref minValue, value); }
    }

    [ModelProperty(PropertyAlias = "MaVa")]
    public string? MaxValue
    {
        get { return maxValue; }
        set { SetValuePersistent(ref maxValue, value); }
    }

    [ModelProperty(PropertyAlias = "ReEx")]
    public string? RegEx
    {
        get { return regEx; }
        set { SetValuePersistent(ref regEx, value); }
    }

    [ModelProperty(PropertyAlias = "DeLa")]
    public string? DefaultLabel
    {
        get { return defaultLabel; }
        set { SetValuePersistent(ref defaultLabel, value); }
    }

    /// <summary>
    /// The Obsolete attribute serves as a compile-time warning to callers, not a real deprecation.
    /// The getter hands back the dictionary itself, and the lock only covers reading the reference,
    /// not later use of the dictionary.
    /// </summary>
    [InterAggregateProperty, Obsolete(
         "This property is not obsolete, but you are not allowed to use it. It is only for de/serialization. Please use SetTranslatedLabels(...) instead.")]
    public IDictionary<string, string> TranslatedLabels
    {
        get
        {
            lock (labelsLock)
            {
                return translatedLabels;
            }
        }
    }

    public void SetTranslatedLabels(IDictionary<string, string> newTranslatedLabels)
    {
        // Replaces the whole dictionary reference rather than merging, so earlier entries are
        // dropped.
        lock (labelsLock)
        {
            translatedLabels = newTranslatedLabels;
        }
    }

    [Transient(PropertyAlias = "DiLa")]
    public string? DisplayLabel
    {
        // The label is resolved for the thread's current UI culture. For example, under "de-DE"
        // the key "de" is looked up and, if absent, DefaultLabel is returned.
        get
        {
            try
            {
                string currentLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                lock (labelsLock)
                {
                    if (translatedLabels.TryGetValue(currentLanguage, out string? displayLabel))
                    {
                        return displayLabel;
                    }

                    return DefaultLabel;
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.TraceError("Cannot get display label: {0}", exception);
                return DefaultLabel;
            }
        }
    }

    [ModelProperty(PropertyAlias = "SoOr")]
    public int? SortOrder
    {
        get { return sortOrder; }
        set { SetValuePersistent(ref sortOrder, value); }
    }

    [ModelProperty(PropertyAlias = "Pr")]
    public bool? Private
    {
        get { return _Private; }
        set { SetValuePersistent(ref _Private, value); }
    }

    [ModelProperty(PropertyAlias = "Ma")]
    public bool? Mandatory
    {
        get { return mandatory; }
        set { SetValuePersistent(ref mandatory, value); }
    }

    [ModelProperty(PropertyAlias = "DeVa")]
    public string? DefaultValue
    {
        get { return defaultValue; }
        set { SetValuePersistent(ref defaultValue, value); }
    }

    [ModelProperty(PropertyAlias = "PaId")]
    public string? ParentId
    {
        get { return parentId; }
        set { SetValuePersistent(ref parentId, value); }
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "PrEn")]
    public ManualTrackingCollection<PropertyEnumeration> PropertyEnumeration
    {
        // Created lazily on first read, so the getter never returns null.
        get { return propertyEnumeration ??= new ManualTrackingCollection<PropertyEnumeration>(); }
    }

    [Transient(PropertyAlias = "PrEnUi")]
    public IReadOnlyCollection<PropertyEnumeration> PropertyEnumerationsForUi
    {
        get
        {
            // Lookup enum kinds get a fresh empty collection, so their stored enumeration values
            // are not sent to the UI.
            if (DataTypeEnhanced.IsLookupEnumKind)
            {
                return new ManualTrackingCollection<PropertyEnumeration>();
            }
            return PropertyEnumeration;
        }
    }

    [ModelProperty(PropertyAlias = "C")]
    public Guid? ContainerOid
    {
        get { return containerOid; }
        set { SetValuePersistent(ref containerOid, value); }
    }

    [ModelProperty(PropertyAlias = "PaVaRe")]
    public string? ParentValueRegEx
    {
        get { return parentValueRegEx; }
        set { SetValuePersistent(ref parentValueRegEx, value); }
    }

    /// <summary>
    /// Marks this type and then each of its enumeration values as deleted, so they are all flagged
    /// together.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
        foreach (var propertyEnumerationItem in PropertyEnumeration)
        {
            propertyEnumerationItem.SetTrackingStateToDeleted();
        }
    }

    /// <summary>
    /// Adds a range of property enumerations to the collection and sets the property type for each property enumeration.
    /// </summary>
    /// <param name="newPropertyEnumerations">The collection of property enumerations to be added.</param>
    public void AddPropertyEnumeration(IEnumerable<PropertyEnumeration> newPropertyEnumerations)
    {
        // The argument is checked before iterating. Each item then goes through the single-item
        // overload so its back reference is set.
        Selratia.Framework.Architecture.Check.ArgumentNullCheck(newPropertyEnumerations, nameof(newPropertyEnumerations), nameof(AddPropertyEnumeration));
        foreach (var propertyEnumeration in newPropertyEnumerations)
        {
            AddPropertyEnumeration(propertyEnumeration);
        }
    }

    public void AddPropertyEnumeration(PropertyEnumeration newPropertyEnumeration)
    {
        // The item is added first and then pointed back at this type, which keeps the collection
        // and the item's parent consistent.
        this.PropertyEnumeration.Add(newPropertyEnumeration);
        newPropertyEnumeration.SetPropertyType(this);
    }

    public string GetPropertyTypeId()
    {
        // Null-free accessors: a missing id or label becomes an empty string, and a missing
        // Mandatory flag becomes false.
        return PropertyTypeId ?? "";
    }

    public string GetDisplayLabel()
    {
        return DisplayLabel ?? "";
    }

    public bool GetMandatoryOrDefault()
    {
        return Mandatory ?? false;
    }

    /// <summary>
    /// Returns true at once when Mandatory is explicitly false or the value has non-whitespace
    /// text. A null Mandatory does not take this shortcut. Otherwise each entity kind is checked
    /// against the user's permissions.
    /// </summary>
    public bool IsValid(ClaimsPrincipal? claimsPrincipal, string? propertyValue)
    {
        if (false == Mandatory || false == string.IsNullOrWhiteSpace(propertyValue))
        {
            return true;
        }

        // A null principal is replaced by an empty one, so the permission checks below run against
        // no claims.
        ClaimsPrincipal currentUser = claimsPrincipal ?? new ClaimsPrincipal();

        foreach (var customPropertiesType in this.CustomPropertiesTypes)
        {
            // The Private flag chooses which pair of permissions counts: private read/write when
            // Private is true, public read/write otherwise. A permission counts as missing only if
            // the user has neither read nor write.
            bool isMissingPrivatePermission = Private == true &&
                                              true != currentUser.HasColibriPermission(customPropertiesType
                                                  .PrivateReadPermission) &&
                                              true != currentUser.HasColibriPermission(customPropertiesType
                                                  .PrivateWritePermission);

            bool isMissingPublicPermission = Private != true &&
                                             true != currentUser.HasColibriPermission(customPropertiesType
                                                 .PublicReadPermission) &&
                                             true != currentUser.HasColibriPermission(customPropertiesType
                                                 .PublicWritePermission);

            // Returns false as soon as one entity kind is found where the user is not missing the
            // needed permission. If the user lacks permissions for every kind, or there are no
            // kinds, the result is true.
            if (false == (isMissingPrivatePermission || isMissingPublicPermission))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Converts without user group data: userGroupOids is always empty. It uses DefaultLabel rather
    /// than the culture-resolved label and reads the translated labels field directly.
    /// </summary>
    public static implicit operator CustomPropertyTypeReadOnlyModel(PropertyType propertyType)
    {
        string propertyTypeId = propertyType.PropertyTypeId!;
        string defaultLabel = propertyType.DefaultLabel!;
        // Each language key is turned into a CultureInfo, so every stored key must be a culture
        // name that CultureInfo accepts.
        Dictionary<CultureInfo, string> translatedLabels = propertyType.translatedLabels.ToDictionary(k => new CultureInfo(k.Key), v => v.Value);
        CustomPropertyDataTypeEnum customPropertyDataTypeEnum = propertyType.DataTypeEnhanced.GetCustomPropertyDataTypeEnum();
        string? minValue = propertyType.MinValue;
        string? maxValue = propertyType.MaxValue;
        List<CustomPropertyEntityTypeEnum> customPropertyEntityTypeEnums = propertyType.CustomPropertiesTypes.Select(c => c.ToCustomPropertyEntityTypeEnum()).ToList();
        string? regEx = propertyType.RegEx;
        // Null Private and Mandatory become false, a null SortOrder becomes 0, and a null
        // ContainerOid becomes Guid.Empty.
        int sortOrder = propertyType.SortOrder ?? 0;
        bool customResourceRootDirectoryPrivate = propertyType.Private ?? false;
        bool selectedCustomResourceRootDirectoriesMandatory = propertyType.Mandatory ?? false;
        string? defaultValue = propertyType.DefaultValue;
        Guid containerOid = propertyType.ContainerOid ?? Guid.Empty;
        string? parentId = propertyType.ParentId;
        IReadOnlyCollection<Guid> userGroupOids = Array.Empty<Guid>();
        string? parentValueRegEx = propertyType.parentValueRegEx;
        // Each enumeration value is converted with its own explicit cast operator.
        IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> customPropertyEnumerationReadOnlyModels = propertyType.PropertyEnumeration.Select(propertyEnumeration => (CustomPropertyEnumerationReadOnlyModel)propertyEnumeration).ToList();
        return new(
            propertyTypeId,
            defaultLabel,
            translatedLabels,
            customPropertyDataTypeEnum,
            minValue,
            maxValue,
            customPropertyEntityTypeEnums,
            regEx,
            sortOrder,
            customResourceRootDirectoryPrivate,
            selectedCustomResourceRootDirectoriesMandatory,
            defaultValue,
            containerOid,
            parentId,
            userGroupOids,
            parentValueRegEx,
            customPropertyEnumerationReadOnlyModels);
    }

    public CustomPropertyTypeReadOnlyModel ToReadOnly2(IReadOnlyCollection<ColibriUserGroup>? propertyTypeUserGroups, IReadOnlyCollection<PropertyEnumerationUserGroup>? propertyEnumerationUserGroups)
    {
        // Projects user groups into new PropertyTypeUserGroup objects that carry only
        // UserGroupOid, then hands off to ToReadOnly. A null input stays null here and becomes an
        // empty array there.
        var propertyTypeUserGroupsArray = propertyTypeUserGroups?.Select(i => new PropertyTypeUserGroup{UserGroupOid = i.Oid}).ToArray();
        var propertyEnumerationUserGroupsArray = propertyEnumerationUserGroups?.Select(i => new PropertyEnumerationUserGroup{UserGroupOid = i.UserGroupOid, PropertyEnumerationOid = i.PropertyEnumerationOid}).ToArray();
        return ToReadOnly(propertyTypeUserGroupsArray, propertyEnumerationUserGroupsArray);
    }
    
    public CustomPropertyTypeReadOnlyModel ToReadOnly(IReadOnlyCollection<PropertyTypeUserGroup>? propertyTypeUserGroups, IReadOnlyCollection<PropertyEnumerationUserGroup>? propertyEnumerationUserGroups)
    {
        // Null group collections are replaced with empty arrays before the static overload runs.
        return ToReadOnly(this, propertyTypeUserGroups ?? Array.Empty<PropertyTypeUserGroup>(), propertyEnumerationUserGroups ?? Array.Empty<PropertyEnumerationUserGroup>());
    }
    
    public static CustomPropertyTypeReadOnlyModel ToReadOnly(PropertyType propertyType, IReadOnlyCollection<PropertyTypeUserGroup>? propertyTypeUserGroups, IReadOnlyCollection<PropertyEnumerationUserGroup>? propertyEnumerationUserGroups)
    {
        string propertyTypeId = propertyType.PropertyTypeId!;
        // Unlike the implicit conversion, the label passed as default is the one resolved for the
        // current UI culture, falling back to DefaultLabel or an empty string.
        string? defaultLabel = propertyType.GetDisplayLabel();
        var translatedLabels = Map(propertyType.TranslatedLabels);
        CustomPropertyDataTypeEnum customPropertyDataTypeEnum = propertyType.DataTypeEnhanced.GetCustomPropertyDataTypeEnum();
        string? minValue = propertyType.MinValue;
        string? maxValue = propertyType.MaxValue;
        var customPropertyEntityTypeEnums = Map(propertyType.CustomPropertiesTypes);
        string? regEx = propertyType.RegEx;
        int sortOrder = propertyType.SortOrder ?? 0;
        bool customResourceRootDirectoryPrivate = propertyType.Private ?? false;
        bool selectedCustomResourceRootDirectoriesMandatory = propertyType.Mandatory ?? false;
        string? defaultValue = propertyType.DefaultValue;
        Guid containerOid = propertyType.ContainerOid ?? Guid.Empty;
        string? parentId = propertyType.ParentId;
        var userGroupOids = Map(propertyTypeUserGroups);
        string? parentValueRegEx = propertyType.ParentValueRegEx;
        // Each enumeration value receives only the enumeration user groups whose
        // PropertyEnumerationOid equals its own Oid. For example, groups for enumerations A and B
        // leave A's model with just A's entries.
        IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> customPropertyEnumerationReadOnlyModels = propertyType.PropertyEnumeration.Select(propertyEnumeration => global::Selratia.Domain.DbEntities.CustomProperties.PropertyEnumeration.ToReadOnly(propertyEnumeration, propertyEnumerationUserGroups.Where(i => i.PropertyEnumerationOid == propertyEnumeration.Oid).ToList())).ToList();
        return new(
            propertyTypeId,
            defaultLabel,
            translatedLabels,
            customPropertyDataTypeEnum,
            minValue,
            maxValue,
            customPropertyEntityTypeEnums,
            regEx,
            sortOrder,
            customResourceRootDirectoryPrivate,
            selectedCustomResourceRootDirectoriesMandatory,
            defaultValue,
            containerOid,
            parentId,
            userGroupOids,
            parentValueRegEx,
            customPropertyEnumerationReadOnlyModels);
    }

    /// <summary>
    /// Each Map overload turns a null input into an empty collection instead of throwing.
    /// </summary>
    private static IReadOnlyCollection<CustomPropertyEntityTypeEnum> Map(IList<CustomPropertiesType>? propertyTypeCustomPropertiesTypes)
    {
        return propertyTypeCustomPropertiesTypes?.Select(i => Map(i)).ToList() ?? new();
    }

    private static CustomPropertyEntityTypeEnum Map(CustomPropertiesType customPropertiesType)
    {
        return CustomPropertiesType.Map(customPropertiesType);
    }

    private static IReadOnlyCollection<Guid> Map(IReadOnlyCollection<PropertyTypeUserGroup>? groups)
    {
        return groups?.Select(i => i.UserGroupOid).ToList() ?? new();
    }

    private static IReadOnlyDictionary<CultureInfo, string> Map(IDictionary<string, string>? propertyTypeTranslatedLabels)
    {
        return propertyTypeTranslatedLabels?.ToDictionary(i => new CultureInfo(i.Key), i => i.Value) ?? new();
    }

    /// <summary>
    /// Starts as an empty dictionary so DisplayLabel and the converters work before any labels are
    /// set. Reads and replacements of the reference go through labelsLock.
    /// </summary>
    private IDictionary<string, string> translatedLabels = new Dictionary<string, string>();
    private readonly LockObject labelsLock = new();
}
