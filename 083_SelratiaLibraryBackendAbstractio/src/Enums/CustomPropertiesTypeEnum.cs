/*
 * Data types a custom property can take, numbered implicitly from 0 to 13 in declaration order.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum CustomPropertiesTypeEnum
{
    Integer,
    Real,
    String,
    ReadOnlyString,
    Date,
    Time,
    DateTime,
    Enum,
    Url,
    RadioEnum,
    Bool,
    File,
    LookupEnum,
    Text
}
