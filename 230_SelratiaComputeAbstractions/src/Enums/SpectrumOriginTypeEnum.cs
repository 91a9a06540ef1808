/*
 * Origin of a spectrum, numbered explicitly from 1 (Simulation) to 9 (Wildcard). No member is 0,
 * so default(SpectrumOriginTypeEnum) is an unnamed value.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum SpectrumOriginTypeEnum
{
    [Display(Name = nameof(Simulation))] Simulation = 1,
    /// <summary>
    /// A spectrum measured with an equipement.
    /// </summary>
    [Display(Name = nameof(Measured))] Measured = 2,
    /// <summary>
    /// Because every value is written out, reordering these members keeps each origin's number the
    /// same.
    /// </summary>
    [Display(Name = nameof(NetProfiled))] NetProfiled = 3,
    [Display(Name = nameof(Manual))] Manual = 4,
    [Display(Name = nameof(Artificial))] Artificial = 5,
    [Display(Name = nameof(Reconstructed))] Reconstructed = 6,
    [Display(Name = nameof(Predicted))] Predicted = 7,
    [Display(Name = nameof(Xrga))] Xrga = 8,
    [Display(Name = nameof(Wildcard))] Wildcard = 9,
}
