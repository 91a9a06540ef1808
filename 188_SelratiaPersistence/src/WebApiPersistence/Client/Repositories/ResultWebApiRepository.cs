/*
 * Reads Result entities from the web API backend, using a ResultFilterSet as the query. The async
 * methods send the filter to the generic repository and await its list or count with
 * ConfigureAwait(false). The sync methods run those async calls on the thread pool and wait on
 * Result. Other repository operations are inherited from WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// The sync methods hold the calling thread for the whole remote call. Any failure, including
/// cancellation of the token before Task.Run begins, is rethrown from Result as an
/// AggregateException.
/// </summary>
public class ResultWebApiRepository(
        IEntityWebApiRepository<Result> repository
    )
    :WebApiRepositoryBase<Result>(repository),
        IResultRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<Result>> GetByFilterAsync(
        ResultFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<Result> GetByFilter(
        ResultFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        ResultFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
    /// <inheritdoc />
    public int Count(
        ResultFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;

    #endregion
}
