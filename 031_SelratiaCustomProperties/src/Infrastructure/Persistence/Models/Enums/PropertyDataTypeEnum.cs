namespace Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;

/// <summary>
/// Represents the data types available for custom properties in the system.
/// Defines how values are stored, validated, and displayed for each property type.
/// </summary>
public enum PropertyDataTypeEnum
{
    /// <summary>
    /// Undefined or invalid data type. Used as default value.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Integer numeric value (stored as decimal).
    /// </summary>
    Integer = 1,

    /// <summary>
    /// Real (decimal) numeric value with possible decimal places.
    /// </summary>
    Real = 11,

    /// <summary>
    /// Free-text string value with maximum length constraint.
    /// </summary>
    String = 21,

    /// <summary>
    /// Date value (stored as DateTime, time values are ignored).
    /// </summary>
    Date = 31,

    /// <summary>
    /// Time value (stored as DateTime with date set to minimum).
    /// </summary>
    Time = 41,

    /// <summary>
    /// Combined date and time value (stored as DateTime).
    /// </summary>
    DateTime = 51,

    /// <summary>
    /// Enumeration value with predefined allowed values list.
    /// </summary>
    Enum = 61,

    /// <summary>
    /// URL value with maximum length and protocol validation.
    /// </summary>
    Url = 71,

    /// <summary>
    /// Enumeration value displayed as radio buttons.
    /// Allows values longer than 12 characters for better presentation.
    /// </summary>
    RadioEnum = 81,

    /// <summary>
    /// Read-only string value. Cannot be modified after creation.
    /// </summary>
    ReadOnlyString = -21,

    /// <summary>
    /// Boolean flag value (true/false).
    /// </summary>
    Bool = 91,

    /// <summary>
    /// File path or identifier value.
    /// </summary>
    File = 101,

    /// <summary>
    /// Reference to an enumeration in a different property entity type.
    /// The reference value is stored in ProductFamily.
    /// </summary>
    LookupEnum = 111,

    /// <summary>
    /// Multiline free-text string value with maximum length constraint.
    /// </summary>
    Text = 121,
}
