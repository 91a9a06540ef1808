/*
 * Adds to the generic ColibriUsage repository list queries taking the base FilterSet, in
 * asynchronous and synchronous form, and declares no count method of its own.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColibriUsageRepository : IRepository<ColibriUsage>
{
  Task<IList<ColibriUsage>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
  IList<ColibriUsage> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
