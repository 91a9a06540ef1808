using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Recipe calculation completed event repository. It is filtered by a task event filter set, not a
/// task filter set. Each fetch and each count comes in a sync and an async form, and the pairs are
/// meant to give matching results for one filter.
/// </summary>
public interface IRecipeCalcCompletedRepository : IRepository<RecipeCalcCompleted>
{
    /// <summary>
    /// Gets available <see cref="RecipeCalcCompleted"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<RecipeCalcCompleted>> GetByFilterAsync(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="RecipeCalcCompleted"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<RecipeCalcCompleted> GetByFilter(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="RecipeCalcCompleted"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="RecipeCalcCompleted"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken);
}
