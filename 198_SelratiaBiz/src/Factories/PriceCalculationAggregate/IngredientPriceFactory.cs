using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates new ingredient prices for a product code, with or without a price.
    /// </summary>
    public class IngredientPriceFactory : EntityFactoryBase<IngredientPrice>, IIngredientPriceFactory
    {
        public IngredientPrice Create(string productCode)
        {
            return Create(productCode, null);
        }

        public IngredientPrice Create(string productCode, decimal? price)
        {
            var ingredientPrice = Create();
            ingredientPrice.ProductCode = productCode;
            ingredientPrice.Price = price;
            return ingredientPrice;
        }
    }
}
