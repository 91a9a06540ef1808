/*
 * Records the bandpass correction state of a spectrum. Unknown is 0 and the default, NotCorrected
 * and Corrected are 1 and 2, and Simple and Advanced follow at 3 and 4.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum BandpassCorrectedState
{
    [Display(Name = nameof(Unknown))] Unknown,
    [Display(Name = nameof(NotCorrected))] NotCorrected,
    [Display(Name = nameof(Corrected))] Corrected,
    // The two correction methods its conversions name
    [Display(Name = nameof(Simple))] Simple,
    [Display(Name = nameof(Advanced))] Advanced,
}
