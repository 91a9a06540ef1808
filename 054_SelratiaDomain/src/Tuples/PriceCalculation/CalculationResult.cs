using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    /// <summary>
    /// Result of one price calculation, with the plain price and the price including dealer margin.
    /// </summary>
    public class CalculationResult
    {
        public CalculationResult()
        {
            // Both price objects exist from the start, so callers can fill them without null
            // checks; Price cannot be replaced.
            Price = new CalculationPriceResult();
            PriceWithMargin = new CalculationPriceResult();
        }

        /// <summary>
        /// We need this since some Dealer Margins bind to Price Groups instead of Product Ranges
        /// </summary>
        public string UsedPriceGroupDisplayName { get; set; }

        /// <summary>
        /// the currency of the currency used used
        /// </summary>
        public string PricelistCurrencyLabel { get; set; }

        /// <summary>
        /// in SCA normalized to 200ml or 920g
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// contains infos on material cost etc.
        /// </summary>
        public CalculationPriceResult Price { get; }

        public CalculationPriceResult PriceWithMargin { get; set; }

        /// <summary>
        /// States whether Amount refers to volume or mass.
        /// </summary>
        public PriceCalculationFormulationType QuantityUnit { get; set; }
    }
}
