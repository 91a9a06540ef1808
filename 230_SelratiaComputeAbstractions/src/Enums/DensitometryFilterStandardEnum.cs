/*
 * Filter standard for density. T is 0, so an unset value means T; DIN is 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum DensitometryFilterStandardEnum
{
    [Display(Name = nameof(T))] T,
    [Display(Name = nameof(E))] E,
    [Display(Name = nameof(I))] I,
    [Display(Name = nameof(DIN))] DIN,
}
