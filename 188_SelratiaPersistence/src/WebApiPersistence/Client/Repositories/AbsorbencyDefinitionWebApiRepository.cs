/*
 * Serves absorbency definitions through a repository interface by forwarding filtered queries and
 * counts to the generic web API repository held by the base class. Each async method awaits the
 * inner call with ConfigureAwait(false), so its continuation does not need the captured context.
 * Each synchronous method runs its async counterpart on the thread pool and blocks on Result, so a
 * failure reaches the caller wrapped in an AggregateException.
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
    public class AbsorbencyDefinitionWebApiRepository : WebApiRepositoryBase<AbsorbencyDefinition>,
        IAbsorbencyDefinitionRepository
    {
        public AbsorbencyDefinitionWebApiRepository(IEntityWebApiRepository<AbsorbencyDefinition> repository) : base(repository)
        {
        }

        public async Task<IList<AbsorbencyDefinition>> GetByFilterAsync(AbsorbencyDefinitionFilterSet filter, CancellationToken cancellationToken)
        {
              // The type-specific filter set goes to the Internal lookup, unlike the plain
              // FilterSet that the anilox roller repository passes to GetByFilterAsync.
              return await Repository.InternalGetByFilterAsync(filter, cancellationToken)
                                    .ConfigureAwait(false);
        }

        public IList<AbsorbencyDefinition> GetByFilter(AbsorbencyDefinitionFilterSet filter, CancellationToken cancellationToken)
        {
            // The token is also given to Task.Run, so a token that is already cancelled keeps the
            // lookup from starting, and Result then throws.
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken)
        {
               return await Repository.InternalCountAsync(filterSet, cancellationToken)
                                      .ConfigureAwait(false);
        }

        public int Count(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
