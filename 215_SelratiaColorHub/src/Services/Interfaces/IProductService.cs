/*
 * Declares how products are taken in through PushProduct from an incoming DTO, then listed, looked
 * up, edited, deleted and searched.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.Search;

namespace Selratia.ColorHub.Services.Interfaces
{
  /// <summary>
  /// Service contract for products pushed in from Selratia and managed locally.
  /// </summary>
  public interface IProductService
  {
    Task PushProduct(FromColibriProductDto dto);
    Task<IList<ProductDetails>> ListProducts();
    /// <summary>
    /// GetProductById and GetProductBySourceId both take a Guid, so callers must pick the lookup
    /// that fits the id they hold.
    /// </summary>
    Task<ProductDetails> GetProductById(Guid id);
    Task<IList<ProductDetails>> GetProductsById(IList<Guid> id);
    Task<ProductDetails> GetProductBySourceId(Guid id);
    Task<ProductDetails> SearchProductByName(string name);
    /// <summary>
    /// Deleting returns a list of ProductDetails, not a single product.
    /// </summary>
    Task<IList<ProductDetails>> DeleteProduct(Guid id);
    Task<ProductDetails> EditProduct(Guid id, string name);
    /// <summary>
    /// A can is removed by product id and can id, and the product details are returned.
    /// </summary>
    Task<ProductDetails> DeleteCan(Guid productId, Guid canId);
    Task<IList<Domain.ProductAggregate.Product>> GetProductsByRecipeSkus(
      IReadOnlyCollection<string> recipeSkus
    );

    Task<IList<Product>> GetAllProducts();

    /// <summary>
    /// Two existence checks, one by name and one by template oid, each returning a bool.
    /// </summary>
    Task<bool> NameExists(string name);
    Task<bool> TemplateOidExists(Guid templateOid);

    Task<IList<Product>> FindProducts(ProductSearchFilter productSearchFilter);
  }
}
