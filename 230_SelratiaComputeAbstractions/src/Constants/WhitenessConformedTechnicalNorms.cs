/*
 * Groups TechnicalNormEnum values by whiteness formula: CIE conforms to three norms (CIE 15:2004
 * and ASTM E313 revisions 96 and 05), while Berger and Hunter each conform to one.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Constants;

public static class WhitenessConformedTechnicalNorms {
    public static readonly TechnicalNormEnum[] NormsConformedByWhitenessCie = [
        TechnicalNormEnum.Cie15Rev2004,
        TechnicalNormEnum.AstmE313Rev96,
        TechnicalNormEnum.AstmE313Rev05
    ];

    public static readonly TechnicalNormEnum[] NormsConformedByWhitenessBerger = [
        TechnicalNormEnum.ABerger1959
    ];

    public static readonly TechnicalNormEnum[] NormsConformedByWhitenessHunter = [
        TechnicalNormEnum.RHunter1960
    ];
}
