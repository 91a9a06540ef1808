/*
 * Density channel: None (0) or one of C, M, Y and K. The DotGain methods return one of these next
 * to the gain.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums;

public enum DensitometryFilterEnum
{
    [Display(Name = nameof(None))] None,
    [Display(Name = nameof(C))] C,
    [Display(Name = nameof(M))] M,
    [Display(Name = nameof(Y))] Y,
    [Display(Name = nameof(K))] K,
}
