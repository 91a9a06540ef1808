/*
 * Result of the verbal undertone assessment: Undefined (0, the default), yellow undertone or blue
 * undertone.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum JetnessVerbalDmUndertoneAssessmentEnum
{
    [Display(Name = nameof(Undefined))] Undefined,
    [Display(Name = nameof(YellowUndertone))] YellowUndertone,
    [Display(Name = nameof(BlueUndertone))] BlueUndertone,
}
