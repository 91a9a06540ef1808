/*
 * Cutoff choices, numbered 0 through 13.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum CutoffDtoEnum
{
    M0 = 0,
    M1 = 1,
    M2 = 2,
    M3 = 3,
    M2_400 = 4,
    M2_420 = 5,
    M2_460 = 6,
    /// <summary>
    /// Implicit values: None is 7 and _590Blank is 13.
    /// </summary>
    None, SixteenHz, ThirtyHz, TwentyHz, _490Blank, _540Blank, _590Blank,
}
