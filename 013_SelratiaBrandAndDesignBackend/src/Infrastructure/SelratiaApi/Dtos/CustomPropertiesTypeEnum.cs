namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

/// <summary>
/// Data types of custom properties. The numbers are set on purpose, so existing members keep their
/// values and new ones get new numbers.
/// </summary>
public enum CustomPropertiesTypeEnum
{
    /// <summary>
    /// Integer number
    /// </summary>
    Integer = 0,

    /// <summary>
    /// Decimal number
    /// </summary>
    Real = 1,

    /// <summary>
    /// Text
    /// </summary>
    String = 2,

    /// <summary>
    /// A string that cannot be changed by the user
    /// </summary>
    ReadOnlyString = 3,

    /// <summary>
    /// Date
    /// </summary>
    Date = 4,

    /// <summary>
    /// Time
    /// </summary>
    Time = 5,

    /// <summary>
    /// Date and time
    /// </summary>
    DateTime = 6,

    /// <summary>
    /// Dropdown list property
    /// </summary>
    Enum = 7,

    /// <summary>
    /// Url string
    /// </summary>
    Url = 8,

    /// <summary>
    /// List with radio buttons
    /// </summary>
    RadioEnum = 9,

    /// <summary>
    /// Checkbox
    /// </summary>
    Bool = 10,

    /// <summary>
    /// File
    /// </summary>
    File = 11,

    /// <summary>
    /// A enum property with distinct user groups assigned to the property values
    /// </summary>
    LookupEnum = 12,

    /// <summary>
    /// Text - multiline
    /// </summary>
    Text = 13
}
