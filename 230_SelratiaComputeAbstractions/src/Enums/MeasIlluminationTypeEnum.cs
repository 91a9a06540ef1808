/*
 * Measurement illumination conditions M0 to M3, whose values 0 to 3 match the digit; M0 is the
 * default.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum MeasIlluminationTypeEnum
{
    [Display(Name = nameof(M0))] M0,
    [Display(Name = nameof(M1))] M1,
    [Display(Name = nameof(M2))] M2,
    [Display(Name = nameof(M3))] M3,
}
