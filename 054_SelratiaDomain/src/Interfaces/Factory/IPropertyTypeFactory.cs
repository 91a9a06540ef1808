/*
 * Builds PropertyType entities through two Create overloads. Both take the same thirteen arguments
 * except the second, which is a list of CustomPropertiesType in one and a single value in the
 * other.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPropertyTypeFactory : IEntityFactoryBase<PropertyType>
{
    /// <summary>
    /// Minimum, maximum and default values arrive as strings whatever the PropertyDataType is. The
    /// sort order, isPrivate and mandatory arguments are nullable and may be left unset.
    /// </summary>
    PropertyType Create(
        string propertyTypeId,
        IList<CustomPropertiesType> customPropertiesTypes,
        PropertyDataType propertyDataType,
        string minValue,
        string maxValue,
        string regex,
        string defaultLabel,
        int? sortOrder,
        bool? isPrivate,
        bool? mandatory,
        string parentId,
        string defaultValue,
        string parentValueRegEx);

    PropertyType Create(
        string propertyTypeId,
        CustomPropertiesType customPropertiesType,
        PropertyDataType propertyDataType,
        string minValue,
        string maxValue,
        string regex,
        string defaultLabel,
        int? sortOrder,
        bool? isPrivate,
        bool? mandatory,
        string parentId,
        string defaultValue,
        string parentValueRegEx);
}
