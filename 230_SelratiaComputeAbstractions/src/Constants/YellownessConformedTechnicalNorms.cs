/*
 * Groups TechnicalNormEnum values by yellowness method into four arrays. static readonly fixes
 * only each array reference, so elements can still be overwritten. ASTM D1925-70 also covers
 * revision 73, and ASTM E313-96 also covers revisions 05 and 15.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Constants;

public static class YellownessConformedTechnicalNorms {
    public static readonly TechnicalNormEnum[] NormsConformedByYellownessAstm1925Rev70 = [
        TechnicalNormEnum.AstmD1925Rev70,
        TechnicalNormEnum.AstmD1925Rev73
    ];

    public static readonly TechnicalNormEnum[] NormsConformedByYellownessAstmE313Rev73 = [
        TechnicalNormEnum.AstmE313Rev73
    ];

    public static readonly TechnicalNormEnum[] NormsConformedByYellownessAstmE313Rev96 = [
        TechnicalNormEnum.AstmE313Rev96,
        TechnicalNormEnum.AstmE313Rev05,
        TechnicalNormEnum.AstmE313Rev15
    ];

    public static readonly TechnicalNormEnum[] NormsConformedByYellownessDin6167 = [
        TechnicalNormEnum.Din6167Rev1980
    ];
}
