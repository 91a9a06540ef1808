/*
 * Declares service-level reads of the alias kinds (ingredient, can, collection and single shade),
 * mostly as overload pairs taking one product alias id or a list of them.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Services.Interfaces;

public interface IAliasesService
{
    Task<IList<IngredientAlias>> GetIngredientAliases(Guid productAliasId);
    Task<IList<IngredientAlias>> GetIngredientAliases(IList<Guid> productAliasIds);
    Task<IList<CanAlias>> GetCanAliases(Guid productAliasId);
    Task<IList<CanAlias>> GetCanAliases(IList<Guid> productAliasIds);
    Task<IList<CollectionAlias>> GetCollectionAlias(Guid productAliasId);
    Task<IList<CollectionAlias>> GetCollectionAlias(IList<Guid> productAliasIds);
    /// <summary>
    /// Takes a collection id, not a product alias id, and still returns a list.
    /// </summary>
    Task<IList<CollectionAlias>> GetCollectionAliasById(Guid collectionId);
    /// <summary>
    /// Keyed by dealer package id and returns SingleShadeAliasDetail rather than the entity.
    /// </summary>
    Task<IList<SingleShadeAliasDetail>> GetSingleShadeAliases(Guid dealerPackageId);
}
