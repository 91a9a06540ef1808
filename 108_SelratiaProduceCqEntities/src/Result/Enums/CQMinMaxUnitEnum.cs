#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{
    /// <summary>
    /// Limit unit
    /// This is used for the expert limit table
    /// </summary>
    public enum CQMinMaxUnitEnum
    {
        /// <summary>
        /// Solids is 0, so it is the default unit.
        /// </summary>
        Solids = 0,
        Weight_Absolute = 1,
        Volume_Absolute = 2,
        Weight_Percent = 3,
        Volume_Percent = 4,
        None, Parts, Grams, Percentage, Cost // values the Cq exchange mappers convert
    }
}
