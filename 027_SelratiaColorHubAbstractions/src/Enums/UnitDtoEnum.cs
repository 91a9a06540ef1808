namespace Selratia.ColorHub.Abstractions.Enums;

/// <summary>
/// Starts at 1, so a default 0 matches no unit.
/// </summary>
public enum UnitDtoEnum
{
    Kg = 1,
    Gramm = 2,
    Liter = 3,
    // used by 132_SelratiaServices
    Percent, Volume, Weight,
}
