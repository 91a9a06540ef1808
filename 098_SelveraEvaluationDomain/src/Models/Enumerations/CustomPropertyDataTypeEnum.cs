/*
 * Lists custom property data types, with Undefined as the default zero value.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum CustomPropertyDataTypeEnum
{
    Undefined,
    Integer,
    Real,
    String,
    Date,
    Time,
    DateTime,
    Enum,
    Url,
    RadioEnum,
    ReadOnlyString,
    Bool,
    File,
    LookupEnum,
    Text
}
