/*
 * Declares the extended search: it takes an ExtendedSearchFilterSet and returns either a list of
 * SearchResult items or their count, each in asynchronous and synchronous form. It builds on
 * ISuperBaseRepository rather than on an entity repository, so its results are not tied to a
 * single entity type.
 */
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Search;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IExtendedSearchRepository : ISuperBaseRepository
{
  Task<IList<SearchResult>> GetByFilterAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken);
  IList<SearchResult> GetByFilter(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken);
  int Count(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken);
}
