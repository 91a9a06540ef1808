/*
 * Print processes; Unknown is 0, the rest follow implicitly.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum PrintProcessEnum
{
    Unknown = 0,
    Offset,
    Gravure,
    Flexo,
    Screen,
    UvCured
}
