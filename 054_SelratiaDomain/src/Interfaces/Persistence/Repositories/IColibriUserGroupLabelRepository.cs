/*
 * Adds to the generic user group label repository an asynchronous list query and an asynchronous
 * count, both taking a ColibriUserGroupLabelFilterSet. No synchronous forms are declared.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColibriUserGroupLabelRepository : IRepository<ColibriUserGroupLabel>
{
  Task<IList<ColibriUserGroupLabel>> GetByFilterAsync(ColibriUserGroupLabelFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(ColibriUserGroupLabelFilterSet filterSet, CancellationToken cancellationToken);
}
