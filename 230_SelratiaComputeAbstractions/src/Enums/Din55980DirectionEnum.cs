/*
 * Hue directions returned by IDin55980DirectionCalculator: single-letter main directions and
 * two-letter intermediates, with Undefined as 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum Din55980DirectionEnum
{
    [Display(Name = nameof(Undefined))] Undefined,
    [Display(Name = nameof(GreenG))] GreenG,
    [Display(Name = nameof(RedR))] RedR,
    /// <summary>
    /// The two-letter members join the letters of two main directions, for example YG between
    /// yellow and green.
    /// </summary>
    [Display(Name = nameof(YellowGreenYG))] YellowGreenYG,
    [Display(Name = nameof(OrangeYR))] OrangeYR,
    [Display(Name = nameof(BlueGreenBG))] BlueGreenBG,
    [Display(Name = nameof(VioletBR))] VioletBR,
    [Display(Name = nameof(BlueB))] BlueB,
    [Display(Name = nameof(YellowY))] YellowY,
}
