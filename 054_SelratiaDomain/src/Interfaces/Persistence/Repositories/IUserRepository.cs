/*
 * Extends the generic repository for ColibriUser with reads and counts filtered by a
 * ColibriUserFilterSet. Each operation has both a synchronous and a Task-returning form.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IUserRepository : IRepository<ColibriUser>
{
	IList<ColibriUser> GetByFilter(ColibriUserFilterSet filterSet, CancellationToken cancellationToken);
	Task<IList<ColibriUser>> GetByFilterAsync(ColibriUserFilterSet filterSet, CancellationToken cancellationToken);
	Task<int> CountAsync(ColibriUserFilterSet filterSet, CancellationToken cancellationToken);
	int Count(ColibriUserFilterSet filterSet, CancellationToken cancellationToken);
}
