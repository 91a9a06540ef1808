/*
 * Serves anilox rollers through a repository interface by passing a general FilterSet straight to
 * the injected repository's GetByFilterAsync and CountAsync, not to Internal variants that take a
 * type-specific filter. The async methods await with ConfigureAwait(false). The synchronous ones
 * run the async version through Task.Run and block on Result, so exceptions come back wrapped in
 * an AggregateException.
 */
using System.Collections.Generic;
using System.Threading;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using Selratia.Persistence.WebApiPersistence.Client;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class AniloxRollerWebApiRepository : WebApiRepositoryBase<AniloxRoller>,
        IAniloxRollerRepository
    {
        public AniloxRollerWebApiRepository(IEntityWebApiRepository<AniloxRoller> repository) : base(repository)
        {
        }

        public async Task<IList<AniloxRoller>> GetByFilterAsync(FilterSet filter, CancellationToken cancellationToken)
        {
            return await Repository.GetByFilterAsync(filter, cancellationToken)
                                   .ConfigureAwait(false);
        }

        public IList<AniloxRoller> GetByFilter(FilterSet filter, CancellationToken cancellationToken)
        {
            // Blocking on Result is what makes this call synchronous, and a cancellation surfaces
            // as an exception from Result rather than as a returned list.
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {
              return await Repository.CountAsync(filterSet, cancellationToken)
                                     .ConfigureAwait(false);
        }

        public int Count(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
