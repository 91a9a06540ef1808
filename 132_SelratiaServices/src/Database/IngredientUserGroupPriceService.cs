using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Database;

/// <inheritdoc />
public class IngredientUserGroupPriceService : IIngredientUserGroupPriceService
{
    private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;


    public IngredientUserGroupPriceService(IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository)
    {
        this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
    }

    /// <inheritdoc />
    public async Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetIngredientPricesAsync(IUserState userState,
        CancellationToken cancellationToken)
    {
        // Prices come from the user's cost default group; if that group is Guid.Empty the result
        // is an empty list.
        return await GetIngredientUserGroupPrices(userState.GetCostDefaultGroupOid(cancellationToken), cancellationToken);
    }

    /// <inheritdoc />
    public async Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetConcentrationFactorsAsync(IUserState userState,
        CancellationToken cancellationToken)
    {
        // Concentration factors share the price table but are read through the tint strength
        // group, so the same lookup serves both.
        return await GetIngredientUserGroupPrices(userState.GetTintStrengthGroupOid(cancellationToken), cancellationToken);
    }

    /// <inheritdoc />
    public async Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetConcentrationFactorsAsync(Guid concentrationFactorGroup,
        IEnumerable<Guid> ingredientOids, CancellationToken cancellationToken)
    {
        // Unlike the user-state overloads, this one limits the result to the given ingredients and
        // takes the group directly.
        return await GetIngredientUserGroupPrices(concentrationFactorGroup, ingredientOids, cancellationToken);
    }

    /// <summary>
    /// Gets the ingredient prices for the indicated userGroup, identified by its Oid
    /// </summary>
    /// <param name="selratiaUserGroupOid">The user group oid.</param>
    /// <param name="ingredientOids">The ingredient oids.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>The prices for the requested user group.
    /// An empty list when selratiaUserGroupOid is Guid.Empty.
    /// </returns>
    private async Task<IReadOnlyList<Ingredient_UserGroup_Price>> GetIngredientUserGroupPrices(Guid selratiaUserGroupOid,
        IEnumerable<Guid> ingredientOids, CancellationToken cancellationToken)
    {
        // Guid.Empty stands for "no group configured", so it short-circuits to an empty list
        // without querying the repository; callers never receive null.
        if (selratiaUserGroupOid == Guid.Empty)
            return new List<Ingredient_UserGroup_Price>();

        var filter = new IngredientUserGroupPriceFilterSet();
        filter.AddColibriUserGroupOid(selratiaUserGroupOid);
        // The ingredient filter narrows the result to the requested ingredients within the group;
        // the group filter is always applied as well.
        filter.AddIngredientOids(ingredientOids);
        // The repository result is copied into a new list so callers get a materialised list
        // rather than the repository's own sequence.
        return new List<Ingredient_UserGroup_Price>(await ingredientUserGroupPriceRepository
            .GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// Gets the ingredient prices for the indicated userGroup, identified by its Oid
    /// </summary>
    /// <param name="selratiaUserGroupOid">The user group oid.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>The prices for the requested user group.
    /// An empty list when selratiaUserGroupOid is Guid.Empty.
    /// </returns>
    private async Task<IReadOnlyList<Ingredient_UserGroup_Price>> GetIngredientUserGroupPrices(Guid selratiaUserGroupOid,
        CancellationToken cancellationToken)
    {
        if (selratiaUserGroupOid == Guid.Empty)
            return new List<Ingredient_UserGroup_Price>();

        var filter = new IngredientUserGroupPriceFilterSet();
        filter.AddColibriUserGroupOid(selratiaUserGroupOid);
        return new List<Ingredient_UserGroup_Price>(await ingredientUserGroupPriceRepository
            .GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
    }
}
