using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// User repository offering SelratiaUserFilterSet overloads beside the inherited FilterSet search
/// and count.
/// </summary>
public class UserWebApiRepository : WebApiRepositoryBase<SelratiaUser>, IUserRepository
{
    public UserWebApiRepository(IEntityWebApiRepository<SelratiaUser> repository) : base(repository)
    {
    }

    public Task<IList<SelratiaUser>> GetByFilterAsync(SelratiaUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The explicit type argument forwards the user-specific filter with its concrete type.
        return Repository.InternalGetByFilterAsync<SelratiaUserFilterSet>(filterSet, cancellationToken);
    }

    public IList<SelratiaUser> GetByFilter(SelratiaUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Runs on the thread pool and blocks for the list. Exceptions arrive wrapped in an
        // AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
    }

    public Task<int> CountAsync(SelratiaUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.InternalCountAsync(filterSet, cancellationToken);
    }
    
    public int Count(SelratiaUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Blocking count. The result comes from the same server-side count as CountAsync.
        return Task.Run(() => CountAsync(filterSet, cancellationToken)).Result;
    }
}
