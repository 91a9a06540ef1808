/*
 * Quadrant of a colour, named after the two hue directions around it, plus Axis; Undefined is 0
 * and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

/// <summary>
///         The quadrant enum.
/// </summary>
public enum QuadrantEnum
{
    [Display(Name = nameof(Undefined))] Undefined,

    /// <summary>
    /// The four named quadrants hold 1 to 4 in the order RedYellow, GreenYellow, GreenBlue,
    /// RedBlue, and Axis is 5.
    /// </summary>
    [Display(Name = nameof(RedYellow))] RedYellow,

    [Display(Name = nameof(GreenYellow))] GreenYellow,

    [Display(Name = nameof(GreenBlue))] GreenBlue,

    [Display(Name = nameof(RedBlue))] RedBlue,

    [Display(Name = nameof(Axis))] Axis,
}
