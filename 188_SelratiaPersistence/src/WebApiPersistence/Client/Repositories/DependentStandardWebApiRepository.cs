/*
 * Reads and counts DependentStandard entities using a SampleFilterSet rather than a filter set of
 * their own type, and forwards each query to the injected Web API repository. The synchronous
 * variants wrap the async calls in Task.Run and block on Result.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class DependentStandardWebApiRepository : WebApiRepositoryBase<DependentStandard>, IDependentStandardRepository
    {
        public DependentStandardWebApiRepository(IEntityWebApiRepository<DependentStandard> repository) : base(repository)
        {
        }

        /// <summary>
        /// The sample filter is handed over as it is, and the repository it is passed to decides
        /// which DependentStandard rows match it.
        /// </summary>
        public async Task<IList<DependentStandard>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public IList<DependentStandard> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            // If the token is cancelled before the task starts, Result throws.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
