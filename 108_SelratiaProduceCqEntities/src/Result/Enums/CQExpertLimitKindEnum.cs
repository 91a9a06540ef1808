#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{

    /// <summary>
    /// Starts at 1, so a default 0 value is not a valid kind.
    /// </summary>
    public enum CQExpertLimitKindEnum
    {
        Lower = 1,
        Upper = 2,
        Lower_TiO2 = 3,
        Range, Fix, FixRange // values the Cq exchange mappers convert
    }
}
