/*
 * Verbal lightness direction: None, Lighter or Darker. None is 0 and the default.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums.Assessment;

public enum ColorLAssessmentEnum
{
    [Display(Name = nameof(None))] None,

    [Display(Name = nameof(Lighter))] Lighter,

    [Display(Name = nameof(Darker))] Darker,
}
