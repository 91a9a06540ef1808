/*
 * Warning levels 0 to 5 and 10, with later members continuing from 11.
 */
namespace Selratia.Domain.Constants;

public enum SPECTRUM_COMPATIBILITY_WARNING
{
    LEVEL_0 = 0,
    LEVEL_1 = 1,
    LEVEL_2 = 2,
    LEVEL_3 = 3,
    LEVEL_4 = 4,
    LEVEL_5 = 5,
    LEVEL_10 = 10,
    /// <summary>
    /// Remark follows LEVEL_10, so it is 11; None is 22, not 0.
    /// </summary>
    Remark,
    KEEP_SILENT, SHOW_EXCEPT_SPECTRUM_CONDITIONS,
    ALL, DIFF_SPECTRUM_CUTOFF, DIFF_SPECTRUM_DENSITY, DIFF_SPECTRUM_FORMAT, DIFF_SPECTRUM_SPEC_OPTICS,
    OTHER, USE_BIGGER_SPECTRUM_CONDITION,
    COMPATIBLE_FOR_ALL_PARAMETERS,
    None,
    MEASUREMENT_NOT_FOUND,
}
