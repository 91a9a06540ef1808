using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Ingredient_UserGroup_Price repository interface.
/// </summary>
public interface IIngredientUserGroupPriceRepository : IRepository<Ingredient_UserGroup_Price>
{
    /// <summary>
    /// Gets available <see cref="Ingredient_UserGroup_Price"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<Ingredient_UserGroup_Price>> GetByFilterAsync(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="Ingredient_UserGroup_Price"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<Ingredient_UserGroup_Price> GetByFilter(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the number of available <see cref="Ingredient_UserGroup_Price"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="Ingredient_UserGroup_Price"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken);
}
