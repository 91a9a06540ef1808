/*
 * Sample types 0 to 5; Unknown follows TEXTILE_PAPER as 6 and Solution ends at 11, so the default
 * is WHITE_REDUCTION, not Unknown.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{

    public enum PRITEVIOIMETRY_SAMPLE_TYPEEnum
    {
        WHITE_REDUCTION = 0,
        TRANSPARENT_INK = 1,
        TRANSMISSION = 2,
        WHITE_REDUCTION_WITH_SCATTERING_PIGMENTS = 3,
        FULLSHADE = 4,
        TEXTILE_PAPER = 5,
        Unknown, Original, Target, Copy, Ink, Solution // values the Cq exchange mappers convert
    }
}
