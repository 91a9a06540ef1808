/*
 * Routes ColibriUser reads, saves and filtered queries through the injected entity repository.
 * Each sync method starts its async twin on the thread pool and waits on its Result.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// User repository offering ColibriUserFilterSet overloads beside the inherited FilterSet search
/// and count.
/// </summary>
public class UserWebApiRepository : WebApiRepositoryBase<ColibriUser>, IUserRepository
{
    public UserWebApiRepository(IEntityWebApiRepository<ColibriUser> repository) : base(repository)
    {
    }

    public Task<IList<ColibriUser>> GetByFilterAsync(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.InternalGetByFilterAsync<ColibriUserFilterSet>(filterSet, cancellationToken);
    }

    public IList<ColibriUser> GetByFilter(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Task.Run gets no token here, so the delegate always starts and only the repository call
        // sees cancellationToken.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
    }

    public Task<int> CountAsync(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The filter type argument is inferred from filterSet.
        return Repository.InternalCountAsync(filterSet, cancellationToken);
    }
    
    public int Count(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // As in GetByFilter, the token goes only to CountAsync, so cancellation is observed by the
        // repository call rather than by Task.Run.
        return Task.Run(() => CountAsync(filterSet, cancellationToken)).Result;
    }
}
