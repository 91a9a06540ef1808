/*
 * Verbal chroma direction: None, Duller or Brighter. None is 0 and the default.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums.Assessment;

public enum ColorCAssessmentEnum
{
    [Display(Name = nameof(None))] None,

    [Display(Name = nameof(Duller))] Duller,

    [Display(Name = nameof(Brighter))] Brighter,
}
