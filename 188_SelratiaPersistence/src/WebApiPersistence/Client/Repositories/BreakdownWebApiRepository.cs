/*
 * Breakdown entities are queried through the Web API client, filtered by a SampleFilterSet. Each
 * async method hands the filter and token to the inherited generic Repository. Each sync method
 * runs its async twin on the thread pool and blocks on Result.
 */
namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

public class BreakdownWebApiRepository : WebApiRepositoryBase<Breakdown>, IBreakdownRepository
{
    public BreakdownWebApiRepository(IEntityWebApiRepository<Breakdown> repository) : base(repository)
    {
    }

    public async Task<IList<Breakdown>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// The blocking call is wrapped in Task.Run so the awaited work never needs the caller's
    /// context while Result waits. Errors surface as AggregateException, not as the inner
    /// exception.
    /// </summary>
    public IList<Breakdown> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken) =>
        Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    public async Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    public int Count(SampleFilterSet filterSet, CancellationToken cancellationToken) =>
        Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
}
