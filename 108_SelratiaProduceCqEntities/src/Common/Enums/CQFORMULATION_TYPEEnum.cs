/*
 * Lists formulation types; values 0 to 6 match Result.Enums.CQFormulationTypeEnum member for
 * member, and the rest count on implicitly from DIGITAL = 7 to Calculated = 18.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum CQFORMULATION_TYPEEnum
    {
        Solid = 0,
        Weight = 1,
        Volume = 2,
        Masterbatch = 3,
        Concentrate = 4,
        PigmentRatio = 5,
        Shots = 6,
        DIGITAL, DIGITAL_AND_GRAMS, DIGITAL_AND_PERCENTAGE, GRAMS_ONLY, GRAMS_AND_PERCENTAGE, PERCENTAGE_ONLY, STANDARD, GivenMasterbatch, Anilox, ThinFilm, PrProcess, Calculated // values the Cq exchange mappers convert
    }
}
