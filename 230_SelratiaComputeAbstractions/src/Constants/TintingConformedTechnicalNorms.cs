/*
 * Lists the TechnicalNormEnum values conformed to by the tinting CIE variant and by the ASTM
 * E313-05 variant, one norm each.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Constants;

public static class TintingConformedTechnicalNorms {
    public static readonly TechnicalNormEnum[] NormsConformedByTintingCie = [
        TechnicalNormEnum.Cie15Rev2004
    ];

    public static readonly TechnicalNormEnum[] NormsConformedByTintingAstmE313Rev05 = [
        TechnicalNormEnum.AstmE313Rev05
    ];
}
