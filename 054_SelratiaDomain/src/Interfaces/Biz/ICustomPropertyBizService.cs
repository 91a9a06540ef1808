/*
 * Declares operations on custom properties: copying properties onto another record Guid, linking
 * parent and child property types, finding the valid enumeration values for a parent value or
 * regular expression, validating types and enumerations, building a tree from search results,
 * checking public and private visibility, and resolving invalid values when data moves into
 * ColorQuality or JobMeasurement entities. Several operations come in two forms, one on entity
 * classes and one on read-only models, so a change to one form usually needs the same change in
 * the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Interfaces.Biz;

public interface ICustomPropertyBizService
{
    Property CopyProperty(Property property, Guid newRecordOid);

    IList<Property> CopyProperties(IList<Property> properties, Guid recordOid);

    void SetParentOnChild(PropertyType childPropertyType, PropertyType parentPropertyType);

    void SetAllowedParentValues(PropertyEnumeration propertyEnumeration, string[] values);

    IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> GetValidEnums(
        CustomPropertyTypeReadOnlyModel propertyType, string parentPropertyId, string parentPropertyValue, CancellationToken ct);

    IList<PropertyEnumeration> GetValidParentEnumsFromRegEx(
        PropertyEnumeration propertyEnumeration, PropertyType parentPropertyType);

    IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> GetValidParentEnumsFromRegEx(
        CustomPropertyEnumerationReadOnlyModel propertyEnumeration, CustomPropertyTypeReadOnlyModel parentPropertyType);

    /// <summary>
    /// Both IsValid overloads return a Tuple of a bool and a string, so callers read the flag as
    /// Item1 and the text as Item2.
    /// </summary>
    Tuple<bool, string> IsValid(PropertyType propertyType);

    Tuple<bool, string> IsValid(PropertyEnumeration propertyEnumeration);

    List<CustomPropertiesNode> BuildTree(IReadOnlyCollection<SearchCustomProperty> propertiesList);

    /// <summary>
    /// visible and enabled are passed by ref, so the method can change the caller's own variables
    /// in place.
    /// </summary>
    void CheckPublicPrivatePermissions(string customPropertiesTypeName, bool isPrivate, ref bool visible,
        ref bool enabled);

    /// <summary>
    /// Works on the FilterSet passed in, since it returns nothing.
    /// </summary>
    void SetCustomPropertyExcludeSettings(FilterSet filterSet, ICustomPropertiesType customPropertiesType);

    void TryResolveInvalidCustomPropertyValues(ModelBaseCustomProperties fromEntity, ColorQuality toEntity);

    void TryResolveInvalidCustomPropertyValues(ModelBaseCustomProperties fromEntity, JobMeasurement toEntity);

    bool CheckIfValueMatchesPropertyTypeRegex(string value, PropertyType propertyType);

    /// <summary>
    /// Two overloads: one checks an enumeration value model, the other a property type id, and both
    /// can be cancelled.
    /// </summary>
    bool HasValidUserGroup(CustomPropertyEnumerationReadOnlyModel enumValue, CancellationToken ct);
    bool HasValidUserGroup(string propertyTypeId, CancellationToken ct);
}
