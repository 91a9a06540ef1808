/*
 * Loads Ingredient_UserGroup_Price rows either as prices or as concentration factors.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IIngredientUserGroupPriceService
{
    Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetIngredientPricesAsync(IUserState userState,
        CancellationToken cancellationToken);

    Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetConcentrationFactorsAsync(IUserState userState,
        CancellationToken cancellationToken);

    /// <summary>
    /// This overload scopes the lookup to one concentration factor group and a set of ingredient
    /// Oids instead of the user state.
    /// </summary>
    Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetConcentrationFactorsAsync(Guid concentrationFactorGroup,
        IEnumerable<Guid> ingredientOids, CancellationToken cancellationToken);
}
