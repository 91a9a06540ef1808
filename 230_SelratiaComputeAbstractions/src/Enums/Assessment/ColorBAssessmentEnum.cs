/*
 * Verbal direction of a b difference: None, Bluer or Yellower, with Display names tied to the
 * member names.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums.Assessment;

public enum ColorBAssessmentEnum
{
    [Display(Name = nameof(None))] None,

    [Display(Name = nameof(Bluer))] Bluer,

    [Display(Name = nameof(Yellower))] Yellower,
}
