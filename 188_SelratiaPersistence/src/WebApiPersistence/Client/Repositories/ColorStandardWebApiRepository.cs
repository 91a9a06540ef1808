/*
 * Reads and counts ColorStandard entities by filter through the injected Web API repository, and
 * also replaces the base single-entity lookup. GetSingleAsync builds a filter set holding one id
 * and reuses GetByFilterAsync, so a single lookup goes through the same filtered request as a list
 * read. The synchronous members block on thread-pool runs of their async twins.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColorStandardWebApiRepository : WebApiRepositoryBase<ColorStandard>, IColorStandardRepository
    {
        public ColorStandardWebApiRepository(IEntityWebApiRepository<ColorStandard> repository) : base(repository)
        {
        }

        public async Task<IList<ColorStandard>> GetByFilterAsync(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public IList<ColorStandard> GetByFilter(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public override async Task<ColorStandard> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
        {
            // The id goes into a one-element array because the filter set is built from a
            // collection of ids.
            var filterSet = new ColorStandardFilterSet(new[] { oid });
            // FirstOrDefault returns null when nothing matches. For example, an unknown oid yields
            // an empty list and therefore null rather than an exception.
            return (await GetByFilterAsync(filterSet, cancellationToken)
                .ConfigureAwait(false)).FirstOrDefault();
        }

        public override ColorStandard GetSingle(Guid oid, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
        }
    }
}
