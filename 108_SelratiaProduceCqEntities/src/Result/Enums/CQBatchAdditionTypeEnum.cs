/*
 * Holds the same four members and values, 0 to 3, that begin CQBATCH_ADDITION_TYPEEnum.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{

    public enum CQBatchAdditionTypeEnum
    {
        NO_LIMIT = 0,
        LIMIT_PERCENT = 1,
        TO_FORMULATION = 2,
        LIMIT_DELTA_E = 3
    }
}
