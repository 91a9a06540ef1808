/*
 * Fetches and counts Sample entities through the web API client repository, filtered by a
 * SampleFilterSet. The async methods forward the filter to the generic repository's internal calls
 * without resuming on the caller's context. The sync methods run the async ones via Task.Run and
 * block until Result is ready. Other operations are inherited from WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// The same SampleFilterSet drives both the list and the count, so for a given filter the two calls
/// describe the same selection. The sync versions report any error, or a token cancelled in
/// advance, as an AggregateException.
/// </summary>
public class SampleWebApiRepository(
        IEntityWebApiRepository<Sample> repository
    )
    :WebApiRepositoryBase<Sample>(repository),
        ISampleRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<Sample>> GetByFilterAsync(
        SampleFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    /// <inheritdoc />
    public IList<Sample> GetByFilter(
        SampleFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        SampleFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        SampleFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
