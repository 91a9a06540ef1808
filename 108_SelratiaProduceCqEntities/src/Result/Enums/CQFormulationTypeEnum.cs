/*
 * Seven formulation types, 0 to 6, matching by name and number the first members of
 * CQFORMULATION_TYPEEnum.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{

    public enum CQFormulationTypeEnum
    {
        Solid = 0,
        Weight = 1,
        Volume = 2,
        Masterbatch = 3,
        Concentrate = 4,
        PigmentRatio = 5,
        Shots = 6
    }
}
