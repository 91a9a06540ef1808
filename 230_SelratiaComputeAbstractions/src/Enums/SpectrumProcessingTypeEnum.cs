/*
 * Processing steps applied to a spectrum: offsets on L, a, b, C and h take 0 to 4, the instrument
 * factor and offset take 5 and 6, and the two corrections take 7 and 8.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum SpectrumProcessingTypeEnum
{
    [Display(Name = nameof(Offset_L))] Offset_L,
    [Display(Name = nameof(Offset_a))] Offset_a,
    [Display(Name = nameof(Offset_b))] Offset_b,
    [Display(Name = nameof(Offset_C))] Offset_C,
    [Display(Name = nameof(Offset_h))] Offset_h,
    [Display(Name = nameof(InstrumentFactor))]
    InstrumentFactor,
    [Display(Name = nameof(InstrumentOffset))]
    InstrumentOffset,
    [Display(Name = nameof(SaundersonCorrection))]
    SaundersonCorrection,
    [Display(Name = nameof(GlossCorrection))]
    GlossCorrection,
}
