/*
 * Serves RecipeCalcCompleted records over a web API client, filtered by a
 * ColibriTaskEventFilterSet. The async read and count methods hand the filter and token to the
 * generic repository exposed by WebApiRepositoryBase and return its answer unchanged. Each sync
 * twin wraps its async counterpart in Task.Run and blocks on Result. Everything beyond these four
 * reads is inherited from the base class built over the injected repository.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// In the sync methods, errors from the remote call arrive wrapped in an AggregateException. A
/// token that is already cancelled when Task.Run is called makes Result throw instead of returning
/// a list or a count.
/// </summary>
public class RecipeCalcCompletedWebApiRepository(
        IEntityWebApiRepository<RecipeCalcCompleted> repository
    )
    : WebApiRepositoryBase<RecipeCalcCompleted>(repository),
        IRecipeCalcCompletedRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<RecipeCalcCompleted>> GetByFilterAsync(
        ColibriTaskEventFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<RecipeCalcCompleted> GetByFilter(
        ColibriTaskEventFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        ColibriTaskEventFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        ColibriTaskEventFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
