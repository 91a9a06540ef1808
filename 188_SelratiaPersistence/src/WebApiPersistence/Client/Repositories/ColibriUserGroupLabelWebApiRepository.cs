/*
 * Provides filtered reads and counts of ColibriUserGroupLabel entities by passing the typed filter
 * set straight to the injected repository's internal query and count methods. Only async members
 * are defined here.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColibriUserGroupLabelWebApiRepository : WebApiRepositoryBase<ColibriUserGroupLabel>, IColibriUserGroupLabelRepository
    {
        public ColibriUserGroupLabelWebApiRepository(IEntityWebApiRepository<ColibriUserGroupLabel> repository) : base(repository)
        {
        }

        public async Task<IList<ColibriUserGroupLabel>> GetByFilterAsync(ColibriUserGroupLabelFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The result is awaited with ConfigureAwait(false), so the continuation does not
            // return to the caller's synchronization context.
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public async Task<int> CountAsync(ColibriUserGroupLabelFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }
    }
}
