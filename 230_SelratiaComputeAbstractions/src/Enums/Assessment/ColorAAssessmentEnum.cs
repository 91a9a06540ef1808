/*
 * Verbal direction of an a difference: None, Greener or Redder. Each Display name follows the
 * member name through nameof.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums.Assessment;

public enum ColorAAssessmentEnum
{
    [Display(Name = nameof(None))] None,

    [Display(Name = nameof(Greener))] Greener,

    [Display(Name = nameof(Redder))] Redder,
}
