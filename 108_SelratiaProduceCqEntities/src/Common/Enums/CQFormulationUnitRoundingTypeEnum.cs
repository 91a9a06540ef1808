/*
 * Rounding choices for the last unit; WEIGH_VOLUME and AMOUNT take 2 and 3 implicitly.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{
    public enum CQFormulationUnitRoundingTypeEnum
    {
        DecimalsOnLastUnit = 0,
        RoundOffOnLastUnit = 1,
        WEIGH_VOLUME, AMOUNT // values the Cq exchange mappers convert

    }
}
