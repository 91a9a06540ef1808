/*
 * Lists batch addition types; after LIMIT_DELTA_E = 3 the unnumbered members count on, so NONE is
 * 4 and Titer is 11.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum CQBATCH_ADDITION_TYPEEnum
    {
        NO_LIMIT = 0,
        LIMIT_PERCENT = 1,
        TO_FORMULATION = 2,
        LIMIT_DELTA_E = 3,
        NONE, ABSOLUTE, PERCENTAGE, WITH_COMPUTATION, // values the Cq exchange mappers convert
        Weight, Concentration, Volume, Titer,
    }

}
