/*
 * Serves ThicknessDefinition entities through the web API client, adding
 * ThicknessDefinitionFilterSet search and count to the inherited generic reads, saves and counts.
 * Filtered calls pass the filter unchanged to the injected repository's generic internal query,
 * and the blocking variants wrap the async ones.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ThicknessDefinitionWebApiRepository : WebApiRepositoryBase<ThicknessDefinition>, IThicknessDefinitionRepository
    {
        public ThicknessDefinitionWebApiRepository(IEntityWebApiRepository<ThicknessDefinition> repository) : base(repository)
        {
        }

        public Task<IList<ThicknessDefinition>> GetByFilterAsync(ThicknessDefinitionFilterSet filter, CancellationToken cancellationToken)
        {
            // The filter's type argument is given explicitly here, while CountAsync lets the
            // compiler infer the same one from its argument.
            return Repository.InternalGetByFilterAsync<ThicknessDefinitionFilterSet>(filter, cancellationToken);
        }

        public IList<ThicknessDefinition> GetByFilter(ThicknessDefinitionFilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }
        
        public Task<int> CountAsync(ThicknessDefinitionFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Repository.InternalCountAsync(filterSet, cancellationToken);
        }
        
        public int Count(ThicknessDefinitionFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Runs CountAsync on a pool thread, so awaits inside it do not need the blocked
            // caller's synchronization context.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
    
}
