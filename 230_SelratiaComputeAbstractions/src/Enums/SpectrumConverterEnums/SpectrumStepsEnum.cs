/*
 * Spectral step widths whose integer value is the step in nanometres, 5, 10 or 20; default 0
 * matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;

public enum SpectrumStepsEnum
{
    [Display(Name = nameof(FiveNm))] FiveNm = 5,
    [Display(Name = nameof(TenNm))] TenNm = 10,
    [Display(Name = nameof(TwentyNm))] TwentyNm = 20,
}
