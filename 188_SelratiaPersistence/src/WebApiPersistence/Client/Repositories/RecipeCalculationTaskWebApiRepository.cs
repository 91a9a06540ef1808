/*
 * Reads RecipeCalculationTask entities through the web API client repository, using a
 * ColibriTaskFilterSet as the query. GetByFilterAsync and CountAsync pass the filter straight to
 * the generic repository's internal calls, and ConfigureAwait(false) lets them resume on any
 * thread. GetByFilter and Count run those same async methods on the thread pool and wait for
 * Result. All other operations come from WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// Blocking on Result means a synchronous caller holds its thread until the web call completes. Any
/// fault reaches it as an AggregateException, and so does a cancellation seen before the work
/// starts.
/// </summary>
public class RecipeCalculationTaskWebApiRepository(
    IEntityWebApiRepository<RecipeCalculationTask> repository
):
    WebApiRepositoryBase<RecipeCalculationTask>(repository),
    IRecipeCalculationTaskRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<RecipeCalculationTask>> GetByFilterAsync(
        ColibriTaskFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<RecipeCalculationTask> GetByFilter(
        ColibriTaskFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        ColibriTaskFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        ColibriTaskFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
