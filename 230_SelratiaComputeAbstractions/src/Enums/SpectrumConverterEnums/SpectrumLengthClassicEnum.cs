/*
 * Number of points in a classic spectrum, 31, 36 or 35. The integers are 0, 1 and 2 in that order,
 * so ThirtyFive is 2 and comes after ThirtySix.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;

/// <summary>
/// 	Spectrum length enum.
/// </summary>
public enum SpectrumLengthClassicEnum
{
    [Display(Name = nameof(ThirtyOne))]
    ThirtyOne,
    [Display(Name = nameof(ThirtySix))]
    ThirtySix,

    [Display(Name = nameof(ThirtyFive))]
    ThirtyFive,
}
