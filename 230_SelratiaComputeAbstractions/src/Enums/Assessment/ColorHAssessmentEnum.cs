/*
 * Verbal hue-shift direction: four single directions and four two-word combinations, with None as
 * 0 and the default.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums.Assessment;

public enum ColorHAssessmentEnum
{
    [Display(Name = nameof(None))] None,

    [Display(Name = nameof(Yellower))] Yellower,

    [Display(Name = nameof(Bluer))] Bluer,

    [Display(Name = nameof(Redder))] Redder,

    [Display(Name = nameof(Greener))] Greener,

    /// <summary>
    /// Every combined member pairs Bluer or Yellower with Greener or Redder, giving values 5 to 8
    /// after the four single directions at 1 to 4.
    /// </summary>
    [Display(Name = nameof(BluerGreener))] BluerGreener,

    [Display(Name = nameof(BluerRedder))] BluerRedder,

    [Display(Name = nameof(YellowerGreener))]
    YellowerGreener,

    [Display(Name = nameof(YellowerRedder))]
    YellowerRedder,
}
