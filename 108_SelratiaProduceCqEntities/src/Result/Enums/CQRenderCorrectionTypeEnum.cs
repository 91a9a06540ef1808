/*
 * Render correction types; no member has the value 3, and Computational to
 * CalibratedSkaScienceEngineCenteredToTarget count on from MATTE_GLOSSY = 5 as 6 to 9.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{

    public enum CQRenderCorrectionTypeEnum
    {
        NONE = 0,
        FLAT_RENDER = 1,
        RENDER_FLAT = 2,
        GLOSSY_MATTE = 4,
        MATTE_GLOSSY = 5,
        Computational, Physical, CalibratedSkaScienceEngineNotCentered, CalibratedSkaScienceEngineCenteredToTarget // values the Cq exchange mappers convert
    }
}
