/*
 * Serves artwork records through a repository interface by handing an ArtworkFilterSet to the
 * Internal lookup and count methods of the injected generic web API repository. The asynchronous
 * pair awaits those calls with ConfigureAwait(false). The synchronous pair wraps each async call
 * in Task.Run and blocks on Result, which rethrows any failure or cancellation inside an
 * AggregateException.
 */
using System.Collections.Generic;
using System.Threading;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using Selratia.Persistence.WebApiPersistence.Client;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ArtworkWebApiRepository : WebApiRepositoryBase<Artwork>,
        IArtworkRepository
    {
        public ArtworkWebApiRepository(IEntityWebApiRepository<Artwork> repository) : base(repository)
        {
        }

        public async Task<IList<Artwork>> GetByFilterAsync(ArtworkFilterSet filter, CancellationToken cancellationToken)
        {
              return await Repository.InternalGetByFilterAsync(filter, cancellationToken)
                                     .ConfigureAwait(false);
        }

        public IList<Artwork> GetByFilter(ArtworkFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The filter object and token pass through unchanged, and the calling thread waits
            // until the remote lookup completes.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ArtworkFilterSet filterSet, CancellationToken cancellationToken)
        {
                return await Repository.InternalCountAsync(filterSet, cancellationToken)
                                       .ConfigureAwait(false);
        }

        public int Count(ArtworkFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
