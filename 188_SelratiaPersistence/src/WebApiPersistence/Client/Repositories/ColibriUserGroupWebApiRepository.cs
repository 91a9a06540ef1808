/*
 * Queries and counts ColibriUserGroup entities by a typed filter set through the injected Web API
 * repository. The async methods delegate directly, and the synchronous variants run them on the
 * thread pool and block on Result.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColibriUserGroupWebApiRepository : WebApiRepositoryBase<ColibriUserGroup>, IColibriUserGroupRepository
    {
        public ColibriUserGroupWebApiRepository(IEntityWebApiRepository<ColibriUserGroup> repository) : base(repository)
        {
        }

        public async Task<IList<ColibriUserGroup>> GetByFilterAsync(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public IList<ColibriUserGroup> GetByFilter(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Task.Run gets no token here, so the token only takes effect inside GetByFilterAsync
            // and not when the work is scheduled.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
        }

        public async Task<int> CountAsync(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Because Result is read, errors from CountAsync reach the caller wrapped in an
            // AggregateException.
            return Task.Run(() => CountAsync(filterSet, cancellationToken)).Result;
        }
    }
}
