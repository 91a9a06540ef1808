#region Using Directives

using Selratia.CustomProperties.Abstractions;

// ReSharper disable InconsistentNaming
#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{
    /// <summary>
    /// WeightMode definition
    /// </summary>
    /// <remarks>
    /// WeightOfTotal: Total weight is defined by price per weight and solids concentration
    /// WeightOfBinder Binder weight is defined by price per weight and binder solids concentration
    /// </remarks>
    public enum CQWeightModeEnum
    {
        /// <summary>
        /// Undefined is -1, so 0 is the real mode WeightOfTotal; a default value therefore reads as
        /// WeightOfTotal, not Undefined.
        /// </summary>
        Undefined = -1,
        WeightOfTotal = 0,
        WeightOfBinder = 1,
        WeightOfBinderAndWhite = 2,
        WeightOfInks = 3,
        ALL_WEIGHT, NO_WEIGHT, ONLY_PIGMENTS_AND_BINDER, ONLY_PIGMENTS // values the Cq exchange mappers convert
    }
}
