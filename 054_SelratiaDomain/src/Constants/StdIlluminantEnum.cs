/*
 * Standard illuminant codes; most are explicit, and Wildcard 0 is the default.
 */
namespace Selratia.Domain.Constants;

public enum StdIlluminantEnum
{
    Wildcard = 0,

    F2 = 2,

    F7 = 7,

    F11 = 11,

    Na = 23,

    Ul30 = 30,

    D50 = 50,

    D55 = 55,

    D65 = 65,

    D75 = 75,

    A = 100,

    C = 103,

    LedB1 = 200,

    LedB2 = 201,

    LedB3 = 203,

    LedB4 = 204,

    LedB5 = 205,

    LedBh1 = 206,

    LedRgb1 = 207,

    LedV1 = 208,

    LedV2 = 209,

    Horizon = 210,

    D65UvCut = 420,

    Ud1 = 1001,

    Ud2 = 1002,
    /// <summary>
    /// Implicit members continue after Ud2, so TL83 is 1003 and D3000K ends at 1013; inserting one
    /// shifts later codes.
    /// </summary>
    TL83, III_B, D93, // values the Cq exchange mappers convert
    ILLUMINANT_D65_9000KELVIN, ILLUMINANT_F11MODIFIED_12000KELVIN, ILLUMINANT_F11MODIFIED_15000KELVIN, ILLUMINANT_F11_NARROW, ILLUMINANT_F2MODIFIED,
    Custom,
    D2000K,
    D3000K,
}
