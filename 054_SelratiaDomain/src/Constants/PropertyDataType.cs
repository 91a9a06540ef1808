/*
 * Property data types with codes spaced by ten from 1 to 121; members from TimeSpan on continue at
 * 122 up to ENUM_DOUBLE at 136.
 */
namespace Selratia.Domain.Constants;

public enum PropertyDataType
{
    INTEGER = 1,
    REAL = 11,
    STRING = 21,
    DATE = 31,
    TIME = 41,
    DATETIME = 51,
    ENUM = 61,
    URL = 71,
    RADIO_ENUM = 81,
    /// <summary>
    /// Negated STRING, so its value is -21.
    /// </summary>
    READONLY_STRING = -STRING,
    BOOL = 91,
    File = 101,
    LookupEnum = 111,
    Text = 121,
    TimeSpan, Laboratory, Color, TimeOfDay, // values the Cq exchange mappers convert
    Image,
    PropertyTypeSelect,
    TimeRange,
    LongText,
    ValueListInt16, ValueListInt32, ValueListInt64,
    CustomProperty,
    ENUM_MULTI, ENUM_COLORSCT, ENUM_DOUBLE,
}
