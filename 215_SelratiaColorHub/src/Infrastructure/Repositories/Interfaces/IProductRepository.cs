/*
 * Declares product queries beyond the base repository: lookups by template id, name, id list, can
 * id and recipe SKUs, existence checks, a listing with ingredients, and a filter search.
 */
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Utils;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IProductRepository : IBaseRepository<Product>
{
    /// <summary>
    /// The parameter named sourceId is the value matched as the template id.
    /// </summary>
    Task<Product> FindProductByTemplateId(Guid sourceId);
    Task<bool> ExistsByTemplateId(Guid sourceId);
    Task<IList<Product>> FindProductsById(IList<Guid> ids);
    Task<bool> ExistsByName(string name);
    Task<Product> FindOneByName(string name);
    Task<IList<Product>> FindProductsByCanId(Guid canId);
    /// <summary>
    /// Returns ProductWithIngredients projections rather than plain Product entities.
    /// </summary>
    Task<IList<ProductWithIngredients>> GetAllWithIngredients();
    /// <summary>
    /// Takes a read-only collection of recipe SKUs and returns the matching products as a list.
    /// </summary>
    Task<IList<Product>> FindProductsByRecipeSkus(IReadOnlyCollection<string> recipeSkus);
    Task<IList<Product>> GetAllProducts();
    Task<IList<Product>> SearchByFilter(ProductSearchFilter productSearchFilter);
}
