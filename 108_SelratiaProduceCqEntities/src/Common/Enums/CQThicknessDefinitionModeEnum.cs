/*
 * Two thickness definition modes; Absolute is zero and so the default.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum CQThicknessDefinitionModeEnum
    {
        Absolute = 0,
        Relative = 1
    }
}
