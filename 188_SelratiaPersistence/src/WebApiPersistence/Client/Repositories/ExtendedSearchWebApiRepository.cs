/*
 * Forwards extended searches for SearchResult rows to the injected generic web-API repository,
 * which runs the filter and count requests. The asynchronous methods pass the filter set and token
 * straight through. The synchronous ones run those same asynchronous methods on the thread pool
 * and block until they finish.
 */
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Search;
using Selratia.Persistence.Common;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <inheritdoc />
public class ExtendedSearchWebApiRepository : IExtendedSearchRepository, IWebApiProxyRepository
{
    readonly IEntityWebApiRepository<SearchResult> repository;

    public ExtendedSearchWebApiRepository(IEntityWebApiRepository<SearchResult> repository)
    {
        this.repository = repository;
    }

    /// <inheritdoc />
    public async Task<IList<SearchResult>> GetByFilterAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) =>
        await repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<SearchResult> GetByFilter(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
    {
#pragma warning restore 1998
        // Blocks the caller until the pool task ends; a failure or cancellation surfaces from
        // Result wrapped in an AggregateException.
        return Task.Run(async () => await GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /// <inheritdoc />
    public async Task<int> CountAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) =>
        await repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
    {
#pragma warning restore 1998
        // Same blocking pattern as GetByFilter, returning the value produced by CountAsync.
        return Task.Run(async () => await CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
