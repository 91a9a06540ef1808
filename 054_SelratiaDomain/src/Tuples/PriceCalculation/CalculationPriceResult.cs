using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    /// <summary>
    /// Cost breakdown in the price list currency; null means the part could not be computed.
    /// </summary>
    public class CalculationPriceResult
    {
        /// <summary>
        /// unit = EUR or CUR
        /// </summary>
        public decimal? TotalCost { get; set; }

        /// <summary>
        /// unit = EUR or CUR per Unit
        /// </summary>
        public decimal? TotalCostNormalizedPerUnit { get; set; }

        /// <summary>
        /// unit = EUR or CUR
        /// </summary>
        public decimal? BaseMaterialCost { get; set; }

        /// <summary>
        /// unit = EUR or CUR per Unit
        /// </summary>
        public decimal? BaseMaterialCostNormalizedPerUnit { get; set; }

        /// <summary>
        /// unit = EUR or CUR
        /// </summary>
        public decimal? PastesCost { get; set; }

        /// <summary>
        /// unit = EUR or CUR per Unit
        /// </summary>
        public decimal? PastesCostNormalizedPerUnit { get; set; }
    }
}
