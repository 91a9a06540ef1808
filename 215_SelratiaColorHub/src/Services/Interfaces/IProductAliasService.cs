namespace Selratia.ColorHub.Services.Interfaces;

using Domain.PackageAggregate;
using DomainEx;

/// <summary>
/// Service contract for product aliases within a dealer package.
/// </summary>
public interface IProductAliasService
{
  Task<IList<ProductAliasDetail>> GetProductAliasesByDealerPackage(
    Guid id
  );

  /// <summary>
  /// Returns CanCandidates for the given can ids within one product alias.
  /// </summary>
  Task<CanCandidates> ValidateCansInProduct(Guid productAliasId, IList<Guid> canId);

  /// <summary>
  /// Creates one alias for each product id, all under the same dealer package.
  /// </summary>
  Task<IList<ProductAlias>> CreateProductAliases(
    IList<Guid> productsId,
    Guid dealerPackageId
  );

  Task<ProductAlias> RemoveProductAlias(
    Guid id
  );

  /// <summary>
  /// Updates the <see cref="ProductAlias"/> name
  /// </summary>
  /// <param name="aliasId">The <see cref="ProductAlias"/> id</param>
  /// <param name="name">The name to update it with</param>
  /// <returns>The updated product alias</returns>
  Task<ProductAlias> UpdateProduct(Guid aliasId, string name);
  /// <summary>
  /// Despite the parameter name, this looks up a ProductAlias.
  /// </summary>
  Task<ProductAlias> GetProductAliasById(Guid productId);
  Task<IList<ProductAlias>> GetProductAliasesById(IList<Guid> aliasIds);
}
