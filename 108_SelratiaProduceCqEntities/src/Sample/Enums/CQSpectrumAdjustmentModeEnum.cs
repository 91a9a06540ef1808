/*
 * Spectrum adjustment modes; no member takes 1, 2 or 13, and None = 0 is the default.
 */
using Selratia.CustomProperties.Abstractions;

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQSpectrumAdjustmentModeEnum
    {
        None = 0,
        AdjustConcentrationThickness = 3,
        AdjustColorStrengthGall = 4,
        AdjustColorStrengthDin = 5,
        AdjustColorStrengthRalletec = 6,
        AdjustStrengthSum = 7,
        AdjustStrengthWsum = 8,
        AdjustStrengthX = 9,
        AdjustStrengthY = 10,
        AdjustStrengthZ = 11,
        AdjustStrengthLambdamax = 12,
        /// <summary>
        /// AdjustColorDepthAuto through AdjustColorDepth200 go with the AUTO and numbered levels of
        /// PRITEVIO_DEPTH_LEVELEnum.
        /// </summary>
        AdjustColorDepthAuto = 14,
        /// <summary>
        /// AdjustColorDepth1 is 15 while PRITEVIO_DEPTH_LEVELEnum._1 is 1, so a numeric cast
        /// between the two enums would pair the wrong members.
        /// </summary>
        AdjustColorDepth1 = 15,
        AdjustColorDepth3 = 16,
        AdjustColorDepth9 = 17,
        AdjustColorDepth25 = 18,
        AdjustColorDepth200 = 19,
        /// <summary>
        /// These are implicit after AdjustColorDepth200 = 19: SCI is 20 and DotGainISOESAPT is 37.
        /// </summary>
        SCI, SCE, SAP, DominantWavelengthSCI, DominantWavelengthSCE, DotGainA, DotGainESCI, DotGainESAP, DotGainTCSCI, DotGainTCSAP, DotGainDINSCI, DotGainDINESCI, DotGainDINESAP, DotGainESAP_DP, DotGainISOESCIE, DotGainESAP_E, DotGainISOESCIT, DotGainISOESAPT // values the Cq exchange mappers convert
    }
}
