/*
 * Three pigment optimization modes numbered 0 to 2; OPTIMIZATION is zero and so the default.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

// ReSharper disable InconsistentNaming
#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{
    public enum CQPigmentOptimizationModeEnum
    {
        OPTIMIZATION = 0,
        FIXED = 1,
        OPTIMIZATION_WITHIN_LIMITS = 2
    }

}
