/*
 * Units start at 1; Percent, Volume and Weight implicitly take 4, 5 and 6.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum UnitDtoEnum
{
    Kg = 1,
    Gramm = 2,
    Liter = 3,
    Percent, Volume, Weight,
}
