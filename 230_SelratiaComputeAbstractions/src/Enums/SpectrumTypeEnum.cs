using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

/// <summary>
///     Spectrum type (relevant for definition of [numeric] values in arrays):
/// </summary>
public enum SpectrumTypeEnum
{
    /// <summary>
    /// Explicit values define how numbers in spectrum arrays are read.
    /// </summary>
    [Display(Name = nameof(Transmittance))]
    Transmittance = 0,
    [Display(Name = nameof(Reflectance))]
    Reflectance = 1,
    [Display(Name = nameof(Absorbance))]
    Absorbance = 2,
    /// <summary>
    /// K/S is 3.
    /// </summary>
    [Display(Name = nameof(KOverS))] KOverS = 3,
}
