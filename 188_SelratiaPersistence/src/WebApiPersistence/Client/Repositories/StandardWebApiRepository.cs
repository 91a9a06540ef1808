/*
 * Queries Standard entities over the web API. The filter is a SampleFilterSet, the same type the
 * Sample repository uses. The async list and count calls forward that filter to the inherited
 * generic repository and await it with ConfigureAwait(false). The sync calls run them through
 * Task.Run and block on Result. Other operations come from WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// The base class receives the injected repository, and all four methods here reach it through
/// Repository. In the sync methods, errors or an already-cancelled token come back from Result as
/// an AggregateException.
/// </summary>
public class StandardWebApiRepository(
        IEntityWebApiRepository<Standard> repository
    ):
    WebApiRepositoryBase<Standard>(repository),
    IStandardRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<Standard>> GetByFilterAsync(
        SampleFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<Standard> GetByFilter(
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
