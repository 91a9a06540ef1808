/*
 * Loads cans by id and maps each one to a ColibriCanDto. GetCan builds a filter for the ids with
 * navigation loading turned off. It runs the query through the injected can data repository inside
 * a read-only repository context, then maps the results with CanMapper.
 */
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.Services.Hub.Util.Interfaces;
using Selratia.Services.Hub.Util.Mappers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Hub.Repositories
{
  public class ColibriCanRepository : ISelratiaCanRepository
  {
    private readonly ICanDataRepository canDataRepository;

    public ColibriCanRepository(ICanDataRepository canDataRepository)
    {
      this.canDataRepository = canDataRepository;
    }
    
    public async Task<IList<ColibriCanDto>> GetCan(IList<Guid> canIds, CancellationToken ct)
    {
      var canDataParameters = new CanDataFilterSet(canIds)
      {
        ForNavigation = false
      };

      using (new ReadonlyRepositoryContext())
      {
        var can = await this.canDataRepository.GetByFilterAsync(canDataParameters, ct).ConfigureAwait(false);
        // ToList runs the mapping while the read-only context is still open; a deferred Select
        // would be enumerated only after the using block had ended.
        return can.Select(CanMapper.Map).ToList();
      }
    }
  }
}
