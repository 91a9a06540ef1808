/*
 * Sort weight modes with explicit values 0, 5, 10 and -1; Linear and Bell follow Disabled = 11 as
 * 12 and 13.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Parameters
{

    public enum CQSortWeightModeEnum
    {
        QUALITY_BASED = 0,
        BALANCED = 5,
        COST_BASED = 10,
        USE_NUMBERS = -1,
        Disabled = 11, Linear, Bell // values the Cq exchange mappers convert
    }
}
