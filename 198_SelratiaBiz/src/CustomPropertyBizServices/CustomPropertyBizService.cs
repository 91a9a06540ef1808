/*
 * Implements business rules for custom properties: checking property type and enumeration
 * definitions, narrowing enumeration choices by parent value, user groups and permissions, copying
 * property values onto new records, and arranging search properties into a parent/child tree.
 * Parent-value rules are stored as regular expressions; SetAllowedParentValues builds them from
 * plain value lists, and the GetValid* methods evaluate them later. Group and permission decisions
 * read the current user's claims through the injected principal provider, and type-level group
 * data comes from the property type cache. Validation reports its outcome as a (success, message)
 * tuple, so callers must inspect the tuple rather than catch exceptions.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Biz.CustomPropertyBizServices;

/// <summary>
/// Stateless apart from its injected collaborators, so every method's result depends only on its
/// arguments, the current claims principal and the property type cache.
/// </summary>
public class CustomPropertyBizService : ICustomPropertyBizService
{
    /// <summary>
    /// Receives validation failures, missing-parent errors and copy warnings.
    /// </summary>
    private readonly IColibriLoggerSingleton log;
    /// <summary>
    /// Produces the blank Property instances that CopyProperty fills in.
    /// </summary>
    private readonly IPropertyFactory propertyFactory;
    /// <summary>
    /// Source of the current user's claims, used for group membership and permission checks.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Resolves a property type id to its type, so HasValidUserGroup can read the type-level group
    /// list.
    /// </summary>
    private readonly IPropertyTypeByIdCache propertyTypeByIdCache;

    public CustomPropertyBizService(
        IColibriLoggerSingleton log,
        IPropertyFactory propertyFactory,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IPropertyTypeByIdCache propertyTypeByIdCache)
    {
        this.log = log;
        this.propertyFactory = propertyFactory;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.propertyTypeByIdCache = propertyTypeByIdCache;
    }

    /// <summary>
    /// Links a child type to its parent by id. A null parent id throws before assignment, but an
    /// empty string is accepted as is.
    /// </summary>
    public void SetParentOnChild(PropertyType childPropertyType, PropertyType parentPropertyType)
    {
        ArgumentNullException.ThrowIfNull(parentPropertyType.PropertyTypeId);
        childPropertyType.ParentId = parentPropertyType.PropertyTypeId;
    }

    /// <summary>
    /// Stores a pattern matching any of the given values. An empty array stores an empty pattern,
    /// which GetValidParentEnumsFromRegEx reads as "no restriction".
    /// </summary>
    public void SetAllowedParentValues(PropertyEnumeration propertyEnumeration, string[] values)
    {
        var regEx = GetRegExFromValues(values);
        propertyEnumeration.AllowedParentValuesRegEx = regEx;
    }

    /// <summary>
    /// Returns the parent type's enumerations this enumeration may appear under. A missing parent
    /// is logged and gives an empty list; an empty pattern returns the parent's PropertyEnumeration
    /// collection unfiltered.
    /// </summary>
    public IList<PropertyEnumeration> GetValidParentEnumsFromRegEx(PropertyEnumeration propertyEnumeration, PropertyType? parentPropertyType)
    {
        var result = new List<PropertyEnumeration>();
        var regEx = propertyEnumeration.AllowedParentValuesRegEx;

        if (parentPropertyType is null)
        {
            log.Error("The parent property for " + propertyEnumeration.PropertyTypeId + " is null, make sure the related parentId does exist in the Database.");
            return new List<PropertyEnumeration>();
        }

        if (string.IsNullOrEmpty(regEx))
        {
            return parentPropertyType.PropertyEnumeration;
        }

        var regex = new Regex(regEx);
        // Parent entries whose value is null or empty are skipped before matching, so they are
        // never returned when a pattern is set.
        foreach (var parentPropertyEnumeration in parentPropertyType.PropertyEnumeration)
        {
            var parentValue = parentPropertyEnumeration.PropertyValue;
            if (!string.IsNullOrEmpty(parentValue) && regex.IsMatch(parentValue))
            {
                result.Add(parentPropertyEnumeration);
            }
        }

        return result;
    }

    /// <summary>
    /// Read-only model counterpart of the entity overload, with the same rules. Null pattern and
    /// null enumeration lists are treated as empty.
    /// </summary>
    public IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> GetValidParentEnumsFromRegEx(CustomPropertyEnumerationReadOnlyModel propertyEnumeration, CustomPropertyTypeReadOnlyModel? parentPropertyType)
    {
        var result = new List<CustomPropertyEnumerationReadOnlyModel>();
        var regEx = propertyEnumeration.AllowedParentValuesRegEx ?? "";

        if (parentPropertyType is null)
        {
            log.Error("The parent property for " + propertyEnumeration.PropertyValue + " is null, make sure the related parentId does exist in the Database.");
            return new List<CustomPropertyEnumerationReadOnlyModel>();
        }

        if (string.IsNullOrEmpty(regEx))
        {
            return parentPropertyType.PropertyEnumerations ?? [];
        }

        var regex = new Regex(regEx);
        // Unlike the entity overload, a null parent value is tested as an empty string, so it is
        // kept only when the pattern can match an empty string.
        foreach (var parentPropertyEnumeration in parentPropertyType.PropertyEnumerations ?? [])
        {
            var parentValue = parentPropertyEnumeration.PropertyValue;
            if (regex.IsMatch(parentValue ?? ""))
            {
                result.Add(parentPropertyEnumeration);
            }
        }

        return result;
    }
    
    /// <summary>
    /// An unset type pattern reports false, so a type without a pattern never counts as matched. A
    /// pattern set on the type is tested with IsMatch, which succeeds on a match anywhere within
    /// the value.
    /// </summary>
    public bool CheckIfValueMatchesPropertyTypeRegex(string? value, PropertyType propertyType)
    {
        var regEx = propertyType.RegEx;
        if (string.IsNullOrEmpty(regEx))
        {
            return false;
        }

        var regex = new Regex(regEx);

        var result = regex.IsMatch(value);

        return result;
    }

    /// <summary>
    /// Returns the enumerations of propertyType that the current user may pick for a given parent
    /// selection. Each entry must first pass HasValidUserGroup. After that it is kept if the type
    /// has no parent, or if the entry has no parent pattern. Otherwise it is kept only when
    /// parentPropertyId names this type's parent and the pattern matches parentPropertyValue.
    /// Example: ParentId "Region", entry pattern "(North|South)", parent id "Region" and value
    /// "North" keeps the entry; parent id "Size" drops it.
    /// </summary>
    public IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> GetValidEnums(
        CustomPropertyTypeReadOnlyModel propertyType,
        string? parentPropertyId,
        string? parentPropertyValue,
        CancellationToken ct)
    {
        Check.ArgumentNullCheck(propertyType, nameof(propertyType), nameof(GetValidEnums));
        Check.ArgumentNullCheck(parentPropertyValue, nameof(parentPropertyValue), nameof(GetValidEnums));

        var result = new List<CustomPropertyEnumerationReadOnlyModel>();

        foreach (var propertyTypePropertyEnumeration in propertyType.PropertyEnumerations ?? [])
        {
            if (HasValidUserGroup(propertyTypePropertyEnumeration, ct))
            {
                if (string.IsNullOrEmpty(propertyType.ParentId))
                {
                    result.Add(propertyTypePropertyEnumeration);
                    continue;
                }

                var regEx = propertyTypePropertyEnumeration.AllowedParentValuesRegEx ?? "";

                if (string.IsNullOrEmpty(regEx))
                {
                    result.Add(propertyTypePropertyEnumeration);
                    continue;
                }

                // A null or different parent id means the caller's value belongs to another
                // property, so pattern-restricted entries are left out.
                if (parentPropertyId is not null && parentPropertyId.Equals(propertyType.ParentId))
                {
                    var regex = new Regex(regEx);
                    var isMatch = regex.IsMatch(parentPropertyValue);
                    var match = regex.Match(parentPropertyValue);
                    log.Debug(match);
                    if (isMatch)
                    {
                        result.Add(propertyTypePropertyEnumeration);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Copies each property onto recordOid with the default sequence, keeping input order and
    /// count.
    /// </summary>
    public IList<Domain.DbEntities.CustomProperties.Property> CopyProperties(IList<Domain.DbEntities.CustomProperties.Property> properties, Guid recordOid)
    {
        var result = new List<Domain.DbEntities.CustomProperties.Property>(properties.Count);
        foreach (var property in properties)
        {
            result.Add(CopyProperty(property, recordOid));
        }

        return result;
    }

    public Domain.DbEntities.CustomProperties.Property CopyProperty(Domain.DbEntities.CustomProperties.Property property, Guid newRecordOid)
    {
        return CopyProperty(property, newRecordOid, CustomPropertyConstants.DEFAULT_SEQUENCE);
    }

    /// <summary>
    /// Builds a fresh property from the factory that carries over only type and value, with the new
    /// record id and sequence. A same-record copy is logged as a warning but still returned,
    /// because (TypeId, RecordOid, RecordSequence) must stay unique when saved.
    /// </summary>
    public Domain.DbEntities.CustomProperties.Property CopyProperty(Domain.DbEntities.CustomProperties.Property property, Guid newRecordOid, int newRecordSequence)
    {
        if (property.RecordOid == newRecordOid)
        {
            log.Warn("It is dangerous to copy CustomProperties with the same RecordOid because there is a unique constraint on (TypeId, RecordOid, RecordSequence).");
        }

        var newProperty = propertyFactory.CreateProperty();
        newProperty.SetPropertyType(property.PropertyType);
        newProperty.PropertyValue = property.PropertyValue;
        newProperty.RecordOid = newRecordOid;
        newProperty.RecordSequence = newRecordSequence;

        return newProperty;
    }

    /// <summary>
    ///     Checks if the property type properties are valid.
    /// </summary>
    /// <param name="propertyType">The property type to check</param>
    /// <returns></returns>
    public Tuple<bool, string> IsValid(Domain.DbEntities.CustomProperties.PropertyType propertyType)
    {
        // Checks run in order and stop at the first failure. They cover id presence and format,
        // label presence, data-type-specific rules, and finally length limits. Validation
        // exceptions are logged at Info, while any other exception is logged at Error. Both kinds
        // are turned into (false, message).
        try
        {
            if (string.IsNullOrWhiteSpace(propertyType?.PropertyTypeId))
            {
                throw new CustomPropertyValidationException(LiteralsResx.IdCannotBeEmpty);
            }

            ValidatePropertyTypeIdFormat(propertyType.PropertyTypeId);

            if (string.IsNullOrWhiteSpace(propertyType.DefaultLabel))
            {
                throw new CustomPropertyValidationException(LiteralsResx.DefaultLabelCannotBeEmpty);
            }

            // Data types without a case, for example a new enum member, throw
            // ArgumentOutOfRangeException, which the general catch turns into a failed result.
            switch (propertyType.DataType)
            {
                case Domain.Constants.PropertyDataType.INTEGER:
                {
                    ValidateIntValues(propertyType);
                    break;
                }

                case Domain.Constants.PropertyDataType.Text:
                case Domain.Constants.PropertyDataType.LongText:
                {
                    ValidateStringValues(propertyType);
                    break;
                }

                case Domain.Constants.PropertyDataType.REAL:
                {
                    ValidateRealValues(propertyType);
                    break;
                }

                case Domain.Constants.PropertyDataType.ENUM:
                case Domain.Constants.PropertyDataType.DATE:
                case Domain.Constants.PropertyDataType.TimeSpan:
                case Domain.Constants.PropertyDataType.Image:
                case Domain.Constants.PropertyDataType.URL:
                case Domain.Constants.PropertyDataType.PropertyTypeSelect:
                case Domain.Constants.PropertyDataType.TimeRange:
                case Domain.Constants.PropertyDataType.DATETIME:
                case Domain.Constants.PropertyDataType.Color:
                {
                    //Nothing to check
                    break;
                }

                case Domain.Constants.PropertyDataType.BOOL:
                {
                    ValidateBoolValues(propertyType);
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(propertyType.DataType), propertyType.DataType.ToString());
                }
            }

            // Length limits: table names 100, id 20, default label 100, pattern 1000, default
            // value 2000, parent id 1000 characters. A null field passes because the
            // null-conditional comparison is false.
            if (propertyType.TableName?.Length > 100)
            {
                throw new CustomPropertyValidationException(LiteralsResx.TooManyTableNamesSelected);
            }

            if (propertyType.PropertyTypeId.Length > 20)
            {
                throw new CustomPropertyValidationException(LiteralsResx.IdIsTooLong);
            }

            if (propertyType.DefaultLabel?.Length > 100)
            {
                throw new CustomPropertyValidationException(LiteralsResx.DefaultLabelIsTooLong);
            }

            if (propertyType.RegEx?.Length > 1000)
            {
                throw new CustomPropertyValidationException(LiteralsResx.RegExIsTooLong);
            }

            if (propertyType.DefaultValue?.Length > 2000)
            {
                throw new CustomPropertyValidationException(LiteralsResx.DefaultValueIsTooLong);
            }

            if (propertyType.ParentId?.Length > 1000)
            {
                throw new CustomPropertyValidationException(LiteralsResx.ParentIdTooLong);
            }
        }
        catch (CustomPropertyValidationException e)
        {
            log.Info("Could not validate.", e);

            return new Tuple<bool, string>(false, e.Message);
        }
        catch (Exception e)
        {
            log.Error("Could not validate.", e);

            return new Tuple<bool, string>(false, e.Message);
        }

        return new Tuple<bool, string>(true, string.Empty);
    }

    /// <summary>
    /// Id must start with a letter or underscore and contain only letters, digits or underscores.
    /// char.IsLetter also accepts non-Latin letters. Examples: "_lot1" passes; "1lot" and "lot-no"
    /// fail.
    /// </summary>
    private static void ValidatePropertyTypeIdFormat(string propertyTypeId)
    {
        if (string.IsNullOrEmpty(propertyTypeId))
        {
            return;
        }

        var firstChar = propertyTypeId[0];
        if (!char.IsLetter(firstChar) && firstChar != '_')
        {
            throw new CustomPropertyValidationException(LiteralsResx.IdHasInvalidFormat);
        }

        foreach (var c in propertyTypeId)
        {
            if (!char.IsLetterOrDigit(c) && c != '_')
            {
                throw new CustomPropertyValidationException(LiteralsResx.IdHasInvalidFormat);
            }
        }
    }

    /// <summary>
    /// For text types MinValue and MaxValue are length bounds on the default value. An empty
    /// default skips every check, including parsing of the bounds. Example: default "abc" with
    /// MinValue "5" fails with the message followed by 5.
    /// </summary>
    private static void ValidateStringValues(Domain.DbEntities.CustomProperties.PropertyType propertyType)
    {
        var value = propertyType.DefaultValue ?? "";

        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        // Missing bounds become 0 and int.MaxValue, so an absent bound never rejects.
        var minValue = TryParseInt(propertyType.MinValue, LiteralsResx.InvalidMinValue) ?? 0;
        var maxValue = TryParseInt(propertyType.MaxValue, LiteralsResx.InvalidMaxValue) ?? int.MaxValue;

        var realVal = value.Length;

        if (realVal < minValue)
        {
            throw new CustomPropertyValidationException($"{LiteralsResx.TextTooShortMinLength} {minValue}");
        }

        if (realVal > maxValue)
        {
            throw new CustomPropertyValidationException($"{LiteralsResx.TextTooLongMaxLength} {maxValue}");
        }
    }

    /// <summary>
    /// Each of default, min and max may be absent. A comparison runs only when both of its operands
    /// are present. Example: min "10", max "5", empty default fails the min-versus-max check.
    /// </summary>
    private static void ValidateIntValues(Domain.DbEntities.CustomProperties.PropertyType propertyType)
    {
        var realVal = TryParseInt(propertyType.DefaultValue, LiteralsResx.InvalidDefaultValue);
        var minValue = TryParseInt(propertyType.MinValue, LiteralsResx.InvalidMinValue);
        var maxValue = TryParseInt(propertyType.MaxValue, LiteralsResx.InvalidMaxValue);

        if (minValue.HasValue && realVal.HasValue && minValue > realVal)
        {
            throw new CustomPropertyValidationException(LiteralsResx.DefaultValueIsSmallerThanMinValue);
        }

        if (realVal.HasValue && maxValue.HasValue && realVal > maxValue)
        {
            throw new CustomPropertyValidationException(LiteralsResx.DefaultValueIsGreaterThanMaxValue);
        }

        if (minValue.HasValue && maxValue.HasValue && minValue > maxValue)
        {
            throw new CustomPropertyValidationException(LiteralsResx.MinValueIsGreaterThanMaxValue);
        }
    }

    /// <summary>
    /// Blank input means "not set" and gives null, while non-blank text that is not an integer
    /// throws with the caller's message. int.TryParse here uses the current culture.
    /// </summary>
    private static int? TryParseInt(string valueToConvert, string errorMessage)
    {
        if (string.IsNullOrWhiteSpace(valueToConvert))
        {
            return null;
        }

        if (!int.TryParse(valueToConvert, out var result))
        {
            throw new CustomPropertyValidationException(errorMessage);
        }

        return result;
    }

    /// <summary>
    /// Same rules as the integer check, with values parsed as doubles.
    /// </summary>
    private static void ValidateRealValues(Domain.DbEntities.CustomProperties.PropertyType propertyType)
    {
        var realVal = TryParseDouble(propertyType.DefaultValue, LiteralsResx.InvalidDefaultValue);
        var minValue = TryParseDouble(propertyType.MinValue, LiteralsResx.InvalidMinValue);
        var maxValue = TryParseDouble(propertyType.MaxValue, LiteralsResx.InvalidMaxValue);

        if (minValue.HasValue && realVal.HasValue && minValue > realVal)
        {
            throw new CustomPropertyValidationException(LiteralsResx.DefaultValueIsSmallerThanMinValue);
        }

        if (realVal.HasValue && maxValue.HasValue && realVal > maxValue)
        {
            throw new CustomPropertyValidationException(LiteralsResx.DefaultValueIsGreaterThanMaxValue);
        }

        if (minValue.HasValue && maxValue.HasValue && minValue > maxValue)
        {
            throw new CustomPropertyValidationException(LiteralsResx.MinValueIsGreaterThanMaxValue);
        }
    }

    /// <summary>
    /// Parses with the invariant culture and NumberStyles.Any, so "1,000.5" reads as 1000.5, and
    /// exponents and currency symbols are accepted.
    /// </summary>
    private static double? TryParseDouble(string valueToConvert, string errorMessage)
    {
        if (string.IsNullOrWhiteSpace(valueToConvert))
        {
            return null;
        }

        if (!double.TryParse(valueToConvert, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
        {
            throw new CustomPropertyValidationException(errorMessage);
        }

        return result;
    }

    /// <summary>
    /// Booleans take no bounds, so any min or max text is rejected. A default must parse as a
    /// boolean, which bool.TryParse accepts case-insensitively ("True", "false").
    /// </summary>
    private static void ValidateBoolValues(Domain.DbEntities.CustomProperties.PropertyType propertyType)
    {
        if (!string.IsNullOrWhiteSpace(propertyType.MinValue))
        {
            throw new CustomPropertyValidationException(LiteralsResx.InvalidMinValue);
        }

        if (!string.IsNullOrWhiteSpace(propertyType.MaxValue))
        {
            throw new CustomPropertyValidationException(LiteralsResx.InvalidMaxValue);
        }

        if (!string.IsNullOrWhiteSpace(propertyType.DefaultValue) && !bool.TryParse(propertyType.DefaultValue, out var _))
        {
            throw new CustomPropertyValidationException(LiteralsResx.InvalidDefaultValue);
        }
    }

    /// <summary>
    /// An enumeration with no groups is open to everyone. Otherwise the user needs at least one of
    /// its groups among the group ids in their claims.
    /// </summary>
    public bool HasValidUserGroup(Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyEnumerationReadOnlyModel enumValue, CancellationToken ct)
    {
        if ((enumValue?.Groups == null) || (enumValue.Groups.Count == 0))
        {
            return true;
        }

        var userGroups =
            new HashSet<Guid>([.. colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims()]);

        foreach (var group in enumValue.Groups)
        {
            if (userGroups.Contains(group))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An empty id is allowed. The cache call is run on the thread pool and waited on, so this
    /// method blocks until the lookup finishes.
    /// </summary>
    public bool HasValidUserGroup(string propertyTypeId, CancellationToken ct)
    {
        if (string.IsNullOrEmpty(propertyTypeId))
        {
            return true;
        }

        var propertyType = Task.Run(() => propertyTypeByIdCache.GetPropertyTypesAsync(ct), ct).Result.GetValueOrDefault(propertyTypeId);

        // Only a found type with an empty group list is open to all. An unknown id or a null group
        // list falls through, leaves an empty list to search, and so returns false.
        if (propertyType?.Groups?.Count == 0)
        {
            return true;
        }

        var userGroups = new HashSet<Guid>([.. colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims()]);

        var groups = propertyType?.Groups ?? [];
        foreach (var group in userGroups)
        {
            if (groups.Contains(group))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike the property type check, failures here return their message directly instead of
    /// throwing. Only an unexpected exception reaches the catch. Limits are 200 characters for
    /// label and value and 1000 for the parent pattern.
    /// </summary>
    public Tuple<bool, string> IsValid(PropertyEnumeration propertyEnumeration)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(propertyEnumeration.PropertyTypeId))
            {
                return new Tuple<bool, string>(false, LiteralsResx.IdCannotBeEmpty);
            }

            if (string.IsNullOrWhiteSpace(propertyEnumeration.PropertyValue))
            {
                return new Tuple<bool, string>(false, LiteralsResx.PropertyValueCannotBeEmpty);
            }

            if (string.IsNullOrWhiteSpace(propertyEnumeration.Label))
            {
                return new Tuple<bool, string>(false, LiteralsResx.LabelCannotBeEmpty);
            }

            if (propertyEnumeration.Label.Length > 200)
            {
                return new Tuple<bool, string>(false, LiteralsResx.LabelIsTooLong);
            }

            if (propertyEnumeration.PropertyValue.Length > 200)
            {
                return new Tuple<bool, string>(false, LiteralsResx.PropertyValueIsTooLong);
            }

            if (propertyEnumeration.AllowedParentValuesRegEx?.Length > 1000)
            {
                return new Tuple<bool, string>(false, LiteralsResx.AllowedParentValuesRegExTooLong);
            }
        }
        catch (Exception e)
        {
            log.Error("Could not validate.", e);

            return new Tuple<bool, string>(false, e.Message);
        }

        return new Tuple<bool, string>(true, string.Empty);
    }

    /// <summary>
    /// Turns a flat list into a forest. Entries without a model type are logged and dropped. Each
    /// node whose ParentId equals another node's Id is attached to that node, and the roots are
    /// returned ordered by their type's SortOrder. Example: A, B (parent A), C (parent B) gives one
    /// root A with child B, and B holds C.
    /// </summary>
    public List<CustomPropertiesNode> BuildTree(IReadOnlyCollection<SearchCustomProperty> propertiesList)
    {
        #region Arguments

        ArgumentNullException.ThrowIfNull(propertiesList);

        #endregion

        var nodes = new List<CustomPropertiesNode>();
        var allKeys = new HashSet<string>();
        foreach (var searchCustomProperty in propertiesList)
        {
            if (searchCustomProperty.Model?.Type == null)
            {
                log.DebugFormat("Missing property type '{0}'", searchCustomProperty.PropertyValue);
                continue;
            }

            var node = new CustomPropertiesNode(searchCustomProperty);
            nodes.Add(node);

            allKeys.Add(node.Id);
        }

        // Starts with every id as a root and removes each id found as a child. A node whose parent
        // is absent from the list therefore stays a root.
        var rootKeys = new HashSet<string>(allKeys);
        // Compares every node with every node, so the cost grows with the square of the list size.
        foreach (var parentNode in nodes)
        {
            foreach (var childNode in nodes)
            {
                if (childNode.ParentId == parentNode.Id)
                {
                    rootKeys.Remove(childNode.Id);
                    parentNode.AppendChild(childNode);
                }
            }
        }

        var result = new List<CustomPropertiesNode>();
        foreach (var node in nodes.OrderBy(i => i.CustomProperty?.Model?.Type?.SortOrder))
        {
            if (rootKeys.Contains(node.Id))
            {
                result.Add(node);
            }
        }

        return result;
    }

    /// <summary>
    /// Only narrows the caller's visible and enabled flags and never turns them on. An unknown or
    /// NONE type hides and disables outright. Private permissions apply only when both the read and
    /// write permissions are set; otherwise the public pair is used. If that pair is incomplete
    /// too, the flags stay unchanged.
    /// </summary>
    public void CheckPublicPrivatePermissions(
        string? customPropertiesTypeName,
        bool isPrivate,
        ref bool visible,
        ref bool enabled)
    {

        var type = Domain.Constants.CustomPropertiesType.FromNameOrDefault(customPropertiesTypeName);

        if (type is null || type == Domain.Constants.CustomPropertiesType.NONE)
        {
            visible = false;
            enabled = false;
            return;
        }

        var claimsPrincipal = colibriClaimsPrincipalProvider.ClaimsPrincipal;

        if (isPrivate && type.PrivateReadPermission is not null && type.PrivateWritePermission is not null)
        {
            visible = visible && claimsPrincipal.HasColibriPermission(type.PrivateReadPermission);
            enabled = enabled && claimsPrincipal.HasColibriPermission(type.PrivateWritePermission);
            return;
        }

        if (type.PublicReadPermission is not null && type.PublicWritePermission is not null)
        {
            visible = visible && claimsPrincipal.HasColibriPermission(type.PublicReadPermission);
            enabled = enabled && claimsPrincipal.HasColibriPermission(type.PublicWritePermission);
        }
    }

    /// <inheritdoc cref="ICustomPropertyBizService.SetCustomPropertyExcludeSettings" />
    public virtual void SetCustomPropertyExcludeSettings(FilterSet filterSet, ICustomPropertiesType? customPropertiesType)
    {
        // Without a type nothing is excluded. Each exclusion flag is set only when its read
        // permission exists and the user lacks it.
        if (customPropertiesType is null)
        {
            filterSet.ExcludeCustomProperties = false;
            filterSet.ExcludePrivateCustomProperties = false;
            return;
        }

        var publicReadPermission = customPropertiesType.PublicReadPermission;
        if (publicReadPermission is null)
        {
            filterSet.ExcludeCustomProperties = false;
        }
        else
        {
            filterSet.ExcludeCustomProperties = !colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(publicReadPermission);
        }

        var privateReadPermission = customPropertiesType.PrivateReadPermission;
        if (privateReadPermission is null)
        {
            filterSet.ExcludePrivateCustomProperties = false;
            return;
        }

        filterSet.ExcludePrivateCustomProperties = !colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(privateReadPermission);
    }
    
    /// <summary>
    /// Signals a rule violation with a user-facing message. IsValid logs it at Info and turns it
    /// into a failed result rather than rethrowing.
    /// </summary>
    public class CustomPropertyValidationException : Exception
    {
        public CustomPropertyValidationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Collects the properties the target reports as invalid, using the first tuple element, and
    /// fills their values from the source entity's custom properties.
    /// </summary>
    public void TryResolveInvalidCustomPropertyValues(
        ModelBaseCustomProperties fromEntity,
        ColorQuality toEntity)
    {
        TryResolveInvalidCustomPropertyValuesA(
            fromEntity.CustomProperties,
            [.. toEntity.GetInvalidProperties(colibriClaimsPrincipalProvider, this).Select(i => i.Item1)]);
    }

    public void TryResolveInvalidCustomPropertyValues(ModelBaseCustomProperties fromEntity, JobMeasurement toEntity)
    {
        TryResolveInvalidCustomPropertyValuesA(
            fromEntity.CustomProperties,
            [.. toEntity.GetInvalidProperties(colibriClaimsPrincipalProvider, this).Select(i => i.Item1)]);
    }

    /// <summary>
    /// Changes the invalid property objects in place. An exact id match copies that value, which
    /// may be null. Otherwise the first source property found by FindMatchingProperty supplies the
    /// value, and "&lt;?&gt;" is used when none matches.
    /// </summary>
    public void TryResolveInvalidCustomPropertyValuesA(Dictionary<string, DomainCustomProperty> resultCustomProperties, IReadOnlyCollection<ColorQualityDomainCustomPropertyBase> invalidProperties)
    {
        if (invalidProperties.Count <= 0)
        {
            return;
        }

        log.Debug($"Missing custom properties, trying to resolve with the recipe.");

        foreach (var invalidProperty in invalidProperties)
        {
            if (resultCustomProperties.TryGetValue(invalidProperty.PropertyTypeId ?? "", out var csp))
            {
                invalidProperty.PropertyValue = csp?.PropertyValue;
            }
            else
            {
                var correspondingCustomProp = resultCustomProperties.Values.FirstOrDefault(FindMatchingProperty(invalidProperty));
                invalidProperty.PropertyValue = correspondingCustomProp?.PropertyValue ?? "<?>";
            }
        }
    }

    /// <summary>
    /// Matches on equal data type and on either id containing the other. Example: invalid id "Lot"
    /// matches a source id "LotNumber" of the same type. Among several matches, the caller takes
    /// the first in dictionary order.
    /// </summary>
    private static Func<DomainCustomProperty, bool> FindMatchingProperty(ColorQualityDomainCustomPropertyBase invalidProperty)
    {
        return p =>
            p?.Type?.DataType == invalidProperty?.Type?.DataType &&
            p?.PropertyTypeId is { } id &&
            invalidProperty?.PropertyTypeId is { } && (
                id.StartsWith(invalidProperty.PropertyTypeId) ||
                id.EndsWith(invalidProperty.PropertyTypeId) ||
                id.Contains(invalidProperty.PropertyTypeId) ||
                invalidProperty.PropertyTypeId.Contains(id)
            );
    }

    /// <summary>
    /// Escapes each value and joins them into one group, e.g. ["a.b", "c"] becomes "(a\.b|c)". The
    /// pattern has no anchors, so IsMatch also succeeds when a listed value occurs inside a longer
    /// parent value.
    /// </summary>
    private static string GetRegExFromValues(string[] values)
    {
        if (values is null)
        {
            throw new ArgumentException(nameof(values));
        }

        if (values.Length == 0)
        {
            return "";
        }

        var sb = new StringBuilder();
        sb.Append('(');
        foreach (var value in values)
        {
            var escValue = Regex.Escape(value);
            sb.Append(escValue).Append('|');
        }

        // Drops the trailing '|' left by the loop before closing the group. The empty-array return
        // above guarantees there is one.
        var pos = sb.Length;
        sb.Remove(pos - 1, 1);
        sb.Append(')');
        return sb.ToString();
    }
}
