using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums;

/// <summary>
/// Boundary condition; Opaque is the default.
/// </summary>
public enum KubelkaMunkBoundaryCondition
{
    [Display(Name = nameof(Opaque))] Opaque,
    [Display(Name = nameof(TransparentInk))]
    TransparentInk,
    [Display(Name = nameof(Transmission))] Transmission,
    /// <summary>
    /// No Kubelka-Munk layer model: colour strength is the optical density -log10(R).
    /// </summary>
    [Display(Name = nameof(None))] None,
}
