/*
 * Engine models with scattered values (-3, 8, 16, 64, 1001); Na = 0 is the default.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{

    public enum CQScientificEngineModelEnum
    {
        Na = 0,

        Flux3 = -3,
        Multiflux = 8,
        Mf32 = 16,
        Mf128 = 64,
        RTE = 1001
    }
}
