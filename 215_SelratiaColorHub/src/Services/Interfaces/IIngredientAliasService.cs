/*
 * Contract that loads ingredient aliases for one product alias or for several.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Services.Interfaces
{
  public interface IIngredientAliasService
  {
    Task<IList<IngredientAlias>> GetIngredientAliasesByProduct(Guid productAliasId);
    /// <summary>
    /// Batch overload of the single-id lookup above.
    /// </summary>
    Task<IList<IngredientAlias>> GetIngredientAliasesByProduct(IList<Guid> productAliasIds);
  }
}
