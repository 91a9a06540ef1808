/*
 * Extends the generic absorbency definition repository with queries driven by an
 * AbsorbencyDefinitionFilterSet. Each query comes in an asynchronous and a synchronous form and
 * returns either the matching list or only its count.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IAbsorbencyDefinitionRepository : IRepository<AbsorbencyDefinition>
{
  Task<IList<AbsorbencyDefinition>> GetByFilterAsync(AbsorbencyDefinitionFilterSet filter,
    CancellationToken cancellationToken);

  IList<AbsorbencyDefinition> GetByFilter(AbsorbencyDefinitionFilterSet filter, CancellationToken cancellationToken);
  /// <summary>
  /// Takes the same filter type as GetByFilter, so one filter object can serve both the list and
  /// its count.
  /// </summary>
  Task<int> CountAsync(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken);
  int Count(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken);
}
