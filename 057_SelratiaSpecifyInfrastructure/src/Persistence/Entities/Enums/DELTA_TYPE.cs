/*
 * Lists the delta types a sample limit can name, each backed by an int value.
 */
namespace Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

public enum DELTA_TYPE
{
    /// <summary>
    /// The two negative values sit apart from the counted members.
    /// </summary>
    NONE = -2,
    UNKNOWN = -1,
    /// <summary>
    /// Members from here on take consecutive values starting at 0: CIELab is 0, CMC 1 and E94 2.
    /// Adding or reordering a member renumbers every member after it.
    /// </summary>
    CIELab,
    CMC,
    E94,
    E2000,
    Hunter,
    FMC2,
    Lab,
    LCH,
    XYZ,
    dE_Limit_DIN6175_1,
    DIN6175_2,
    Gloss,
    DotGain,
    DeltaDensityIsoE,
    SpotColorToneValueIncrease,
    DeltaSpotColorToneValue,
    MidToneSpread,
    ToneSpread,
    DensityIsoE,
    BrillianceIndex,
    DeltaBrillianceIndex,
    SurfaceTemperature,
    K1_K2_K3, D1STAR, DSCE, DSCG, DSDWO, DSDWG, DSIB, DSIW, DSTM, DSE, D2_WO, XLAB_2, XLCH_2, CMC11, CMC21, DScWG, DIN99, // values the Cq exchange mappers convert
    EUCLIDEAN, DEAB, DEFZ, DEFR, DEDIN99D, DEDIN99E, DEDIN99BCMNG, DEDIN99BCM, DEDIN99NG, DECIE2000OFFSET, DEAPPARENCE, SHADE,
    CMETRIC, CsInCoordCalcCondition, LsInCoordCalcCondition,
    BreakdownLevelLimits, DotGainBreakdown, SpotColorToneValueIncreaseBreakdown, ToneSpreadBreakdown, DeltaSpotColorToneValueBreakdown, OPTIONAL_5, OPTIONAL_6, OPTIONAL_7, TOLERANCE, DIN6175_1_GRAY_LEVEL_DIFFERENCE,
    dE_cieLCH,
    /// <summary>
    /// CIELAB differs from CIELab only in letter case and is a separate member with its own number.
    /// </summary>
    CIELAB, CMC_1_2_1, CMC_2_1, DE_2000, DE_94, DE_BFD, HUNTER,
    CIE2000, CIE76, CIE94, CMC_1_1,
    CIE_de, CMM,
    DE_SELREREL,
    REF, DE_CIELuv, SE, YL,
    DELTAE_CIE2000_125_1,
    DELTAE_CIEDE2000,
    SPOT_COLOR_DENSITY, DELTA_L_STAR, DELTA_L_CHANNEL, DELTA_E, COLOR_RATIO, FOGGING, HUE, // LimitSubControl layouts of another version; no counterpart here
}
