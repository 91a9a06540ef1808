/*
 * Measuring geometry. FortyfiveZero is 0 and therefore the default, and Undefined sits at 8 rather
 * than first.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum MeasGeometryTypeEnum
{
    [Display(Name = nameof(FortyfiveZero))] FortyfiveZero,
    [Display(Name = nameof(D8Sci))] D8Sci,
    [Display(Name = nameof(D8Sce))] D8Sce,
    [Display(Name = nameof(Ma3Circular))] Ma3Circular,
    [Display(Name = nameof(Ma4Circular))] Ma4Circular,
    [Display(Name = nameof(Ma5))] Ma5,
    [Display(Name = nameof(Ma6))] Ma6,
    [Display(Name = nameof(Transmittance))] Transmittance,
    [Display(Name = nameof(Undefined))] Undefined,
    [Display(Name = nameof(ComputerSim))] ComputerSim,
    /// <summary>
    /// eMapB and eMapM have no Display attribute, unlike the members above; they take the values 10
    /// and 11.
    /// </summary>
    eMapB,
    eMapM,
}
