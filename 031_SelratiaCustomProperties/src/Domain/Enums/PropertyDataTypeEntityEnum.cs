namespace Selratia.CustomProperties.Domain.Enums;

/// <summary>
/// Represents the data types available for custom properties in the system.
/// Defines how values are stored, validated, and displayed for each property type.
/// </summary>
public enum PropertyDataTypeEntityEnum
{
    /// <summary>
    /// Undefined or invalid data type. Used as default value.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Integer numeric value (stored as decimal).
    /// </summary>
    Integer,

    /// <summary>
    /// Real (decimal) numeric value with possible decimal places.
    /// </summary>
    Real,

    /// <summary>
    /// Free-text string value with maximum length constraint.
    /// </summary>
    String,

    /// <summary>
    /// Date value (stored as DateTime, time values are ignored).
    /// </summary>
    Date,

    /// <summary>
    /// Time value (stored as DateTime with date set to minimum).
    /// </summary>
    Time,

    /// <summary>
    /// Combined date and time value (stored as DateTime).
    /// </summary>
    DateTime,

    /// <summary>
    /// Enumeration value with predefined allowed values list.
    /// </summary>
    Enum,

    /// <summary>
    /// URL value with maximum length and protocol validation.
    /// </summary>
    Url,

    /// <summary>
    /// Enumeration value displayed as radio buttons.
    /// Allows values longer than 12 characters for better presentation.
    /// </summary>
    RadioEnum,

    /// <summary>
    /// Read-only string value. Cannot be modified after creation.
    /// </summary>
    ReadOnlyString,

    /// <summary>
    /// Boolean flag value (true/false).
    /// </summary>
    Bool,

    /// <summary>
    /// File path or identifier value.
    /// </summary>
    File,

    /// <summary>
    /// Reference to an enumeration in a different property entity type.
    /// The reference value is stored in ProductFamily.
    /// </summary>
    LookupEnum,

    /// <summary>
    /// Multiline free-text string value with maximum length constraint.
    /// </summary>
    Text,
}
