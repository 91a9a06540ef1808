/*
 * Chooses between a three-flux and a sixteen-flux model; ThreeFlux is 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum CalculationModelEnum
{
    [Display(Name = nameof(ThreeFlux))] ThreeFlux,
    [Display(Name = nameof(SixteenFlux))] SixteenFlux,
}
