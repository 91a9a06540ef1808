/*
 * Lists delta and measurement types with explicit numbers from -2 to 21, followed by implicitly
 * numbered members.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum CQDELTA_TYPEEnum
    {
        /// <summary>
        /// The negative values keep NONE and UNKNOWN off zero, so default(CQDELTA_TYPEEnum) is
        /// CIELab.
        /// </summary>
        NONE = -2,
        UNKNOWN = -1,
        CIELab = 0,
        CMC = 1,
        E94 = 2,
        E2000 = 3,
        Hunter = 4,
        FMC2 = 5,
        Lab = 6,
        LCH = 7,
        XYZ = 8,
        dE_Limit_DIN6175_1 = 9,
        DIN6175_2 = 10,
        Gloss = 11,
        DotGain = 12,
        DeltaDensityIsoE = 13,
        SpotColorToneValueIncrease = 14,
        DeltaSpotColorToneValue = 15,
        MidToneSpread = 16,
        ToneSpread = 17,
        DensityIsoE = 18,
        BrillianceIndex = 19,
        DeltaBrillianceIndex = 20,
        SurfaceTemperature = 21,
        /// <summary>
        /// These are numbered implicitly after SurfaceTemperature = 21: K1_K2_K3 is 22 and DIN99 is
        /// 38.
        /// </summary>
        K1_K2_K3, D1STAR, DSCE, DSCG, DSDWO, DSDWG, DSIB, DSIW, DSTM, DSE, D2_WO, XLAB_2, XLCH_2, CMC11, CMC21, DScWG, DIN99 // values the Cq exchange mappers convert
    }
}
