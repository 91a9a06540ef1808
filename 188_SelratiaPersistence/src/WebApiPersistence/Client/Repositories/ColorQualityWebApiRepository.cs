/*
 * Filtered reads and counts of ColorQuality entities, forwarded to the injected Web API
 * repository. Synchronous callers get the same results by blocking on a thread-pool run of the
 * async method.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColorQualityWebApiRepository: WebApiRepositoryBase<ColorQuality>, IColorQualityRepository
    {
        public ColorQualityWebApiRepository(IEntityWebApiRepository<ColorQuality> repository) : base(repository)
        {
        }

        public async Task<IList<ColorQuality>> GetByFilterAsync(ColorQualityFilterSet filter, CancellationToken cancellationToken)
        {
            // The filter set is passed on unchanged, and its contents decide what the query
            // returns.
            return await Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        }

        public IList<ColorQuality> GetByFilter(ColorQualityFilterSet filter, CancellationToken cancellationToken)
        {
            // Result blocks the calling thread until the request finishes, and exceptions arrive
            // wrapped in an AggregateException.
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken),
                cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColorQualityFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The count takes the same filter set type as the read, so one filter can drive both.
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(ColorQualityFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken),
                cancellationToken).Result;
        }
    }
}
