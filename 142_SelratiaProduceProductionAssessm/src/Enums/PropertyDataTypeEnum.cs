namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Available data types (ProductionAssessment.CustomProperty.datatype).
/// </summary>
public enum PropertyDataTypeEnum
{
    /// <summary>
    /// Undefined data type.
    /// </summary>
    Undefined,
    /// <summary>
    /// Integer data type.
    /// </summary>
    Integer,
    /// <summary>
    /// Real data type.
    /// </summary>
    Real,
    /// <summary>
    /// String data type.
    /// </summary>
    String,
    /// <summary>
    /// Date data type.
    /// </summary>
    Date,
    /// <summary>
    /// Time data type.
    /// </summary>
    Time,
    /// <summary>
    /// Date and time data type.
    /// </summary>
    DateTime,
    /// <summary>
    /// Enum data type.
    /// </summary>
    Enum,
    /// <summary>
    /// URL data type.
    /// </summary>
    Url,
    /// <summary>
    /// Radio enum data type.
    /// </summary>
    RadioEnum,
    /// <summary>
    /// Read-only string data type.
    /// </summary>
    ReadOnlyString,
    /// <summary>
    /// Boolean data type.
    /// </summary>
    Bool,
    /// <summary>
    /// File data type.
    /// </summary>
    File,
    /// <summary>
    /// Lookup enum data type.
    /// </summary>
    LookupEnum,
    /// <summary>
    /// Text data type.
    /// </summary>
    Text,
}
