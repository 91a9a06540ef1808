/*
 * Hue groups; None is 0, so a default value means no group.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum ColorGroupDtoEnum
{
    None = 0,
    Yellow = 1,
    Orange = 2,
    Brown = 3,
    Red = 4,
    Purple = 5,
    Blue = 6,
    Green = 7,
    Black = 8,
    White = 9,
}
