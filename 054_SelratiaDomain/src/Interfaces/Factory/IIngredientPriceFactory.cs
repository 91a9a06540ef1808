using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory;

/// <summary>
/// Factory contract for ingredient prices, keyed by the ingredient's product code.
/// </summary>
public interface IIngredientPriceFactory : IEntityFactoryBase<IngredientPrice>
{
    IngredientPrice Create(string productCode);
    IngredientPrice Create(string productCode, decimal? price);
}
