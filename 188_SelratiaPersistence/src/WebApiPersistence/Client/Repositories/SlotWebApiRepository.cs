/*
 * Reads and counts Slot entities over the web API, using a SlotFilterSet as the query. The async
 * methods pass the filter to the inherited generic repository and return what it yields. The sync
 * methods run the async versions through Task.Run and wait on Result. WebApiRepositoryBase
 * supplies the remaining operations.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// Because the sync variants block on Result, errors from the remote call, and a token cancelled
/// before the work starts, reach the caller as an AggregateException rather than the original
/// exception.
/// </summary>
public class SlotWebApiRepository(
        IEntityWebApiRepository<Slot> repository
    )
    :WebApiRepositoryBase<Slot>(repository),
        ISlotRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<Slot>> GetByFilterAsync(
        SlotFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<Slot> GetByFilter(
        SlotFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    /// <inheritdoc />
    public async Task<int> CountAsync(
        SlotFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        SlotFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
