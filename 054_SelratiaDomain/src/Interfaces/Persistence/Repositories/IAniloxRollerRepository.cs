/*
 * Adds to the generic anilox roller repository list queries filtered by the base FilterSet, in
 * asynchronous and synchronous form, but declares no count method of its own.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IAniloxRollerRepository : IRepository<AniloxRoller>
{
  Task<IList<AniloxRoller>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
  IList<AniloxRoller> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
