/*
 * Declares ingredient queries over the base and source-id contracts: SKU lookups and existence
 * checks, a product mapping by source ids, and a clean-up operation.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IIngredientRepository : IBaseSourceIdRepository<Ingredient>, IBaseRepository<Ingredient>
{
    Task CleanUpNonRelatedIngredients();
    Task<IList<Ingredient>> FindBySkus(IReadOnlyCollection<string> skus);
    Task<IList<string>> ExistBySkus(IEnumerable<string> skus);
    /// <summary>
    /// Returns a dictionary from a Guid to a list of Guids, built from the given ingredient source
    /// ids.
    /// </summary>
    Task<Dictionary<Guid, List<Guid>>> FindProductsForIngredientsBySourceId(IEnumerable<Guid> ingredientSourceIds);
}
