/*
 * Provides filtered reads and counts of ColorantSet entities by delegating to the injected Web API
 * repository. The async methods forward the typed filter set, and the synchronous ones run those
 * methods through Task.Run and block on Result.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColorantSetWebApiRepository : WebApiRepositoryBase<ColorantSet>, IColorantSetRepository
    {
        public ColorantSetWebApiRepository(IEntityWebApiRepository<ColorantSet> repository) : base(repository)
        {
        }

        public async Task<IList<ColorantSet>> GetByFilterAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public IList<ColorantSet> GetByFilter(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Task.Run and the inner call share cancellationToken, so cancelling it can stop the
            // task before it starts or be seen by the inner request.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The count is awaited without capturing the context, the same as the read path.
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
