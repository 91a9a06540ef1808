/*
 * Brand queries are served through a Web API client. Each async method passes the filter set and
 * token to the generic entity repository held by the base class as Repository. Each sync twin runs
 * its async method on a thread-pool task and blocks on Result.
 */
namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

public class BrandWebApiRepository : WebApiRepositoryBase<Brand>, IBrandRepository
{
    public BrandWebApiRepository(IEntityWebApiRepository<Brand> repository) : base(repository)
    {
    }

    public async Task<IList<Brand>> GetByFilterAsync(BrandFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Task.Run lets the awaited call continue without the caller's synchronization context, so
    /// blocking on Result does not wait for the blocked thread. Any failure arrives wrapped in an
    /// AggregateException.
    /// </summary>
    public IList<Brand> GetByFilter(BrandFilterSet filterSet, CancellationToken cancellationToken) =>
        Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    public async Task<int> CountAsync(BrandFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    public int Count(BrandFilterSet filterSet, CancellationToken cancellationToken) =>
        Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
}
