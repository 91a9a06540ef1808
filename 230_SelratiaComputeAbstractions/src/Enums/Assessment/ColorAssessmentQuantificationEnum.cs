/*
 * Seven wording levels for the size of a colour difference, numbered 0 for None up to 6 for
 * VeryMuch, so the integer rises with the difference.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums.Assessment;

public enum ColorAssessmentQuantificationEnum
{
    // ISO 14320-1, Table 1 — Wording used for colour difference expression
    [Display(Name = nameof(None))]
    None, // < 0.5

    [Display(Name = nameof(Trace))]
    Trace, // 0.5 – 1.5

    /// <summary>
    /// At the limits the marks decide: 1.5 falls here and not in Trace, 3.0 also stays here, and
    /// 3.1 is Noticeable.
    /// </summary>
    [Display(Name = nameof(Slightly))]
    Slightly, // ≥ 1.5 – 3.0

    [Display(Name = nameof(Noticeable))]
    Noticeable, // > 3.0 – 6.0

    [Display(Name = nameof(Appreciable))]
    Appreciable, // > 6.0 – 12

    [Display(Name = nameof(Much))]
    Much, // > 12 – 24

    [Display(Name = nameof(VeryMuch))]
    VeryMuch, // > 24
}
