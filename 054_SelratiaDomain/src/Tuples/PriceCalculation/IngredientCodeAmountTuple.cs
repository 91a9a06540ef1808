using Selratia.Domain.Constants;
using Selratia.Framework.Exceptions;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    /// <summary>
    /// All amounts MUST be normalized for 200ml and 920g!!!
    /// Density is needed to calculate volume amount from mass AND always needed if dealing with C-codes.
    /// </summary>
    public class IngredientCodeAmountTuple
    {
        /// <summary>
        /// Unit in which AmountInRecipe is given.
        /// </summary>
        public readonly PriceCalculationFormulationType QuantityUnit;

        public readonly string ProductCode;

        public readonly decimal AmountInRecipe;

        /// <summary>
        /// Needed to convert a mass amount to volume, e.g. 920 g at density 1.15 is 800 ml.
        /// </summary>
        public readonly decimal IngredientDensity;

        public IngredientCodeAmountTuple(PriceCalculationFormulationType quantityUnit, string productCode, decimal amountInRecipe, decimal ingredientDensity)
        {
            this.QuantityUnit = quantityUnit;
            this.ProductCode = productCode;
            this.AmountInRecipe = amountInRecipe;
            this.IngredientDensity = ingredientDensity;
        }
    }
}
