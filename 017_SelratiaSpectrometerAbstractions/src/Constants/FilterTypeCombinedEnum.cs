/*
 * Lists measurement filter conditions, numbered explicitly from 0 to 9; the four UV cut members
 * that follow get the implicit values 10 to 13.
 */
namespace Selratia.Spectrometer.Abstractions.Constants
{
    public enum FilterTypeCombinedEnum
    {
        Undefined = 0,
        Wildcard = 1,
        M0 = 2,
        M1 = 3,
        M2 = 4,
        M3 = 5,
        M2_400 = 6,
        M2_420 = 7,
        M2_460 = 8,
        UserIllumination = 9,
        UV_UVA_CUT_20, UV_UVA_CUT_40, UV_UVA_CUT_60, UV_UVA_CUT_80,
    }
}
