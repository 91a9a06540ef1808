/*
 * Extends the generic user group repository with queries driven by a ColibriUserGroupFilterSet: a
 * filtered list and a count, each in synchronous and asynchronous form. The list and count methods
 * share one filter type, so the same filter object can produce both the matches and their total.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColibriUserGroupRepository : IRepository<ColibriUserGroup>
{
  IList<ColibriUserGroup> GetByFilter(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken);
  Task<IList<ColibriUserGroup>> GetByFilterAsync(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken);
  int Count(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken);
}
