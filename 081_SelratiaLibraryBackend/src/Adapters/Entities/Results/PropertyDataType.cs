/*
 * Enumerates property value kinds with explicit codes spaced by ten; READONLY_STRING is the
 * negated STRING code.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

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
    READONLY_STRING = -21,
    BOOL = 91,
    File = 101,
    LookupEnum = 111,
    Text = 121
}
