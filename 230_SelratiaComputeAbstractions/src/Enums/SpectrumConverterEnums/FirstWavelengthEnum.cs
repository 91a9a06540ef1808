/*
 * Start wavelength for spectrum conversion. The values are 0, 1 and 2 in the order 380, 400, 360,
 * so the integer is not the wavelength.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;

/// <summary>
///         First Wavelength
/// </summary>
public enum FirstWavelengthEnum
{
    [Display(Name = nameof(W380))] W380,
    [Display(Name = nameof(W400))] W400,
    [Display(Name = nameof(W360))] W360,
}
