/*
 * Ways to adjust a spectrum, mostly towards a colour strength or colour depth target, with
 * explicit values. None is 0, the rest run 3 to 12 and 14 to 19, and no member has 1, 2 or 13, so
 * casting those integers gives an unnamed value.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

/// <summary>
///         The SpectrumAdjustmentModeEnum enum
/// </summary>
public enum SpectrumAdjustmentModeEnum
{
    [Display(Name = nameof(None))] None,
    [Display(Name = nameof(AdjustConcentrationThickness))]
    AdjustConcentrationThickness = 3,
    [Display(Name = nameof(AdjustColorStrengthGall))]
    AdjustColorStrengthGall = 4,
    [Display(Name = nameof(AdjustColorStrengthDin))]
    AdjustColorStrengthDin = 5,
    [Display(Name = nameof(AdjustColorStrengthRalletec))]
    AdjustColorStrengthRalletec = 6,
    [Display(Name = nameof(AdjustStrengthSum))] AdjustStrengthSum = 7,
    [Display(Name = nameof(AdjustStrengthWsum))]
    AdjustStrengthWsum = 8,
    [Display(Name = nameof(AdjustStrengthX))] AdjustStrengthX = 9,
    [Display(Name = nameof(AdjustStrengthY))] AdjustStrengthY = 10,
    [Display(Name = nameof(AdjustStrengthZ))] AdjustStrengthZ = 11,
    /// <summary>
    /// AdjustStrengthLambdamax (12) carries no Display attribute, unlike its neighbours.
    /// </summary>
    AdjustStrengthLambdamax = 12,
    /// <summary>
    /// The six colour-depth modes take 14 to 19 in the same order as the depth steps AUTO, 1, 3, 9,
    /// 25 and 200 in ColorDepthEnum.
    /// </summary>
    [Display(Name = nameof(AdjustColorDepthAuto))]
    AdjustColorDepthAuto = 14,
    [Display(Name = nameof(AdjustColorDepth1))]
    AdjustColorDepth1 = 15,
    [Display(Name = nameof(AdjustColorDepth3))]
    AdjustColorDepth3 = 16,
    [Display(Name = nameof(AdjustColorDepth9))]
    AdjustColorDepth9 = 17,
    [Display(Name = nameof(AdjustColorDepth25))]
    AdjustColorDepth25 = 18,
    [Display(Name = nameof(AdjustColorDepth200))]
    AdjustColorDepth200 = 19,
}
