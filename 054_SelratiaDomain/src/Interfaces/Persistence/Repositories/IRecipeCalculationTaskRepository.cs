using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Recipe calculation task repository. It is filtered by a task filter set, not an event filter
/// set. Each fetch and each count comes in a sync and an async form, and the pairs are meant to
/// give matching results when given the same filter set.
/// </summary>
public interface IRecipeCalculationTaskRepository : IRepository<RecipeCalculationTask>
{
    /// <summary>
    /// Gets available <see cref="RecipeCalculationTask"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<RecipeCalculationTask>> GetByFilterAsync(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="RecipeCalculationTask"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<RecipeCalculationTask> GetByFilter(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="RecipeCalculationTask"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="RecipeCalculationTask"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken);
}
