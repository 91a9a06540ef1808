/*
 * Lists the data types a custom property can hold on the wire, with fixed integer values from
 * Undefined at 0 to Text at 14.
 */
namespace Selratia.CustomProperties.Abstractions.Enums;

public enum PropertyDataTypeDtoEnum
{
    Undefined = 0,
    Integer = 1,
    Real = 2,
    String = 3,
    Date = 4,
    Time = 5,
    DateTime = 6,
    Enum = 7,
    Url = 8,
    RadioEnum = 9,
    ReadOnlyString = 10,
    Bool = 11,
    File = 12,
    LookupEnum = 13,
    Text = 14
}
