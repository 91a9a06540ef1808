#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    /// <summary>
    /// The values 0 and 1 are listed in the reverse order to CQThicknessDefinitionModeEnum.
    /// </summary>
    public enum CQMinMaxFixModeEnum
    {
        Relative = 0,
        Absolute = 1,
        MIN_MAX, FIX // values the Cq exchange mappers convert
    }
}
