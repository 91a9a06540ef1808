/*
 * Extends the generic ingredient combination list repository with queries driven by an
 * IngredientCombiListFilterSet: a filtered list and a count, each in synchronous and asynchronous
 * form.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IIngredientCombiListRepository : IRepository<IngredientCombiList>
{
  IList<IngredientCombiList> GetByFilter(IngredientCombiListFilterSet filter, CancellationToken cancellationToken);
  Task<IList<IngredientCombiList>> GetByFilterAsync(IngredientCombiListFilterSet filter, CancellationToken cancellationToken);
  /// <summary>
  /// Takes the same filter type as the list queries above, so the total and the list can come from
  /// one filter object.
  /// </summary>
  Task<int> CountAsync(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken);
  int Count(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken);
}
