/*
 * Ratings from GREEN = 0 up to RED = 3, with OFF = -1; the default is GREEN, not OFF.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQEXPERTSYSTEM_RATINGEnum
    {
        OFF = -1,
        GREEN = 0,
        YELLOW = 1,
        ORANGE = 2, 
        RED = 3
    }
}
