/*
 * Translates property data types between two enumerations with the same fifteen member names, one
 * overload per direction, so the two overloads form a matched pair. Each overload is a pure switch
 * with no shared state, and any value outside the listed members throws instead of being passed
 * through. The PropertyType factory constructor calls the overload that takes
 * PropertyDataTypeEntityEnum to fill its DataType column.
 */
using Selratia.CustomProperties.Domain.Enums;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;

/// <summary>
/// Implementation for property data type conversions.
/// </summary>
public static class PropertyDataTypeEnumImplementation
{
    /// <summary>
    /// Convert database enumeration value to domain value.
    /// </summary>
    /// <param name="propertyDataType">Database value</param>
    /// <returns>Domain value</returns>
    /// <exception cref="ArgumentOutOfRangeException">Unknown value provided</exception>
    public static PropertyDataTypeEntityEnum FromEnum(PropertyDataTypeEnum propertyDataType)
    {
        // Members are matched by name, not by their numeric value, so the two enums may number
        // their members differently. A value cast from an unlisted integer reaches the discard arm
        // and throws ArgumentOutOfRangeException carrying that value. A member added to either
        // enum needs an arm here and in the reverse overload, or it throws at runtime. For
        // example, Url maps to Url.
        return propertyDataType switch
        {
            PropertyDataTypeEnum.Undefined => PropertyDataTypeEntityEnum.Undefined,
            PropertyDataTypeEnum.Integer => PropertyDataTypeEntityEnum.Integer,
            PropertyDataTypeEnum.Real => PropertyDataTypeEntityEnum.Real,
            PropertyDataTypeEnum.String => PropertyDataTypeEntityEnum.String,
            PropertyDataTypeEnum.Date => PropertyDataTypeEntityEnum.Date,
            PropertyDataTypeEnum.Time => PropertyDataTypeEntityEnum.Time,
            PropertyDataTypeEnum.DateTime => PropertyDataTypeEntityEnum.DateTime,
            PropertyDataTypeEnum.Enum => PropertyDataTypeEntityEnum.Enum,
            PropertyDataTypeEnum.Url => PropertyDataTypeEntityEnum.Url,
            PropertyDataTypeEnum.RadioEnum => PropertyDataTypeEntityEnum.RadioEnum,
            PropertyDataTypeEnum.ReadOnlyString => PropertyDataTypeEntityEnum.ReadOnlyString,
            PropertyDataTypeEnum.Bool => PropertyDataTypeEntityEnum.Bool,
            PropertyDataTypeEnum.File => PropertyDataTypeEntityEnum.File,
            PropertyDataTypeEnum.LookupEnum => PropertyDataTypeEntityEnum.LookupEnum,
            PropertyDataTypeEnum.Text => PropertyDataTypeEntityEnum.Text,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyDataType), propertyDataType,
                "Unknown property data type"),
        };
    }

    /// <summary>
    /// Convert domain enumeration value to database value.
    /// </summary>
    /// <param name="propertyDataType">Domain value</param>
    /// <returns>Database value</returns>
    /// <exception cref="ArgumentOutOfRangeException">Unknown value provided</exception>
    public static PropertyDataTypeEnum FromEnum(PropertyDataTypeEntityEnum propertyDataType)
    {
        // This is the mirror of the overload above with the same fifteen arms. Converting a listed
        // member one way and then back returns the starting member, for example Text to Text to
        // Text. Undefined is mapped like any other member rather than being rejected.
        return propertyDataType switch
        {
            PropertyDataTypeEntityEnum.Undefined => PropertyDataTypeEnum.Undefined,
            PropertyDataTypeEntityEnum.Integer => PropertyDataTypeEnum.Integer,
            PropertyDataTypeEntityEnum.Real => PropertyDataTypeEnum.Real,
            PropertyDataTypeEntityEnum.String => PropertyDataTypeEnum.String,
            PropertyDataTypeEntityEnum.Date => PropertyDataTypeEnum.Date,
            PropertyDataTypeEntityEnum.Time => PropertyDataTypeEnum.Time,
            PropertyDataTypeEntityEnum.DateTime => PropertyDataTypeEnum.DateTime,
            PropertyDataTypeEntityEnum.Enum => PropertyDataTypeEnum.Enum,
            PropertyDataTypeEntityEnum.Url => PropertyDataTypeEnum.Url,
            PropertyDataTypeEntityEnum.RadioEnum => PropertyDataTypeEnum.RadioEnum,
            PropertyDataTypeEntityEnum.ReadOnlyString => PropertyDataTypeEnum.ReadOnlyString,
            PropertyDataTypeEntityEnum.Bool => PropertyDataTypeEnum.Bool,
            PropertyDataTypeEntityEnum.File => PropertyDataTypeEnum.File,
            PropertyDataTypeEntityEnum.LookupEnum => PropertyDataTypeEnum.LookupEnum,
            PropertyDataTypeEntityEnum.Text => PropertyDataTypeEnum.Text,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyDataType), propertyDataType,
                "Unknown property data type"),
        };
    }
}
