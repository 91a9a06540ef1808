namespace Selratia.Domain.Constants;

public enum SPECTRUM_COMPATIBILITY_WARNING
{
    /// <summary>
    /// The levels are 0 to 5, and then 10.
    /// </summary>
    LEVEL_0 = 0,
    LEVEL_1 = 1,
    LEVEL_2 = 2,
    LEVEL_3 = 3,
    LEVEL_4 = 4,
    LEVEL_5 = 5,
    LEVEL_10 = 10,
    Remark,
    // used by 044_SelratiaComputationMatching
    KEEP_SILENT, SHOW_EXCEPT_SPECTRUM_CONDITIONS,
    // used by 132_SelratiaServices
    ALL, DIFF_SPECTRUM_CUTOFF, DIFF_SPECTRUM_DENSITY, DIFF_SPECTRUM_FORMAT, DIFF_SPECTRUM_SPEC_OPTICS,
    OTHER, USE_BIGGER_SPECTRUM_CONDITION, // used by 197_Selratia
    COMPATIBLE_FOR_ALL_PARAMETERS, // used by 128_QuaveNor
    None, // used by 181_GalreNo
    MEASUREMENT_NOT_FOUND, // used by 133_ZalleNia
}
