/*
 * Can data records are read through the Web API client. Each async method forwards the
 * CanDataFilterSet and token to the inherited generic Repository. Each synchronous version runs
 * its async counterpart on the thread pool and waits on Result.
 */
namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using GenericRepository;


public class CanDataWebApiRepository : WebApiRepositoryBase<CanData>, ICanDataRepository
{
    public CanDataWebApiRepository(IEntityWebApiRepository<CanData> repository) : base(repository)
    {
    }

    public async Task<IList<CanData>> GetByFilterAsync(CanDataFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    public IList<CanData> GetByFilter(CanDataFilterSet filterSet, CancellationToken cancellationToken) =>
        Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    public async Task<int> CountAsync(CanDataFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Blocking inside Task.Run keeps the awaited request off the caller's synchronization context.
    /// A failure here surfaces as an AggregateException thrown by Result.
    /// </summary>
    public int Count(CanDataFilterSet filterSet, CancellationToken cancellationToken) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
}
