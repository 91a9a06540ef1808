/*
 * Extends the generic repository for Role with reads and counts filtered by a RoleFilterSet. Each
 * method has both a Task-returning and a synchronous form.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IRoleRepository : IRepository<Role>
{
	Task<IList<Role>> GetByFilterAsync(RoleFilterSet filterSet, CancellationToken cancellationToken);
	IList<Role> GetByFilter(RoleFilterSet filterSet, CancellationToken cancellationToken);
	Task<int> CountAsync(RoleFilterSet filterSet, CancellationToken cancellationToken);
	int Count(RoleFilterSet filterSet, CancellationToken cancellationToken);
}
