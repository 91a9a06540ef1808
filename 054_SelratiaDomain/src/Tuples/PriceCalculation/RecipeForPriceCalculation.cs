using System.Collections.Generic;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    /// <summary>
    /// All amounts NEED to be normalized for 200ml and 920g!!!
    /// </summary>
    public class RecipeForPriceCalculation
    {
        /// <summary>
        /// Lists are stored as given, with no copy and no null check.
        /// </summary>
        public RecipeForPriceCalculation(IList<IngredientCodeAmountTuple> pastesAmounts, IList<IngredientCodeAmountTuple> binderAmounts)
        {
            this.PastesAmounts = pastesAmounts;
            this.BinderAmounts = binderAmounts;
        }

        /// <summary>
        /// Pastes and binders are priced separately, matching the paste and base material costs in
        /// the result.
        /// </summary>
        public IList<IngredientCodeAmountTuple> PastesAmounts { get; }

        public IList<IngredientCodeAmountTuple> BinderAmounts { get; }
    }
}
