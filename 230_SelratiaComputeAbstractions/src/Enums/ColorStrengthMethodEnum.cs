/*
 * Names the methods passed to IGlobalColorStrengthCalculator. Unlike most enums here, the Display
 * names are free text, so renaming a member does not change its label.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum ColorStrengthMethodEnum
{
    /// <summary>
    /// None is 0 and the default; the other members run from 1 to 13 in declaration order, so
    /// inserting one shifts every later value.
    /// </summary>
    [Display(Name = "None")] None,
    [Display(Name = "Din 55978 (1995)")] ColorStrengthDin,
    [Display(Name = "Colordepth")] ColorStrengthColorDepth,
    [Display(Name = "Ralletec")] ColorStrengthRalletec,
    [Display(Name = "Lambda Max (Swl)")] ColorStrengthLambdaMaxSwl,
    [Display(Name = "User Swl")] ColorStrengthUserSwl,
    [Display(Name = "SX")] ColorStrengthX,
    [Display(Name = "SY")] ColorStrengthY,
    [Display(Name = "SZ")] ColorStrengthZ,
    [Display(Name = "Sum")] ColorStrengthSum,
    [Display(Name = "Wsum")] ColorStrengthWsum,
    [Display(Name = "Concentration Thickness")]
    ColorStrengthConcentrationThickness,
    [Display(Name = "Colordepth Self computed")]
    ColorDepthSelf,
    [Display(Name = "Din 55603:2003-01")] ColorStrengthDin55603V2003Dash01,
}
