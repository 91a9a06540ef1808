/*
 * Declares ingredient alias queries by a single product alias id or by a list of them, on top of
 * the base repository.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IIngredientAliasRepository : IBaseRepository<IngredientAlias>
{
    Task<IList<IngredientAlias>> GetIngredientAliasesByProduct(Guid productAliasId);
    Task<IList<IngredientAlias>> GetIngredientAliasesByProductAliases(IList<Guid> productAliasIds);
}
