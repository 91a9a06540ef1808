/*
 * Exposes CanData search to authenticated clients at api/CanData. The CanDataFilterSet in the JSON
 * body is handed to ICanDataRepository, which returns either the matching entities or, under
 * PostCount, their count. Each call runs within a LoadSaveHandlersDisabledContext scope.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Route("api/[controller]")]
    [Authorize]
    public class CanDataController : ControllerBase<CanData>
    {
        private readonly ICanDataRepository canDataRepository;

        public CanDataController(ICanDataRepository repository) : base(repository)
        {
            canDataRepository = repository;
        }

        [HttpPost]
        public async Task<IEnumerable<CanData>> Post([FromBody] CanDataFilterSet filter, CancellationToken cancellationToken)
        {
            // Disposal happens when the using block ends after the await completes, so the context
            // spans the whole query, including the path where the repository throws.
            using (new LoadSaveHandlersDisabledContext())
            {
                var result = await canDataRepository.GetByFilterAsync(filter, cancellationToken);
                return result;
            }
        }

        [HttpPost]
        [Route("PostCount")]
        public async Task<int> PostCountAsync([FromBody] CanDataFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var numberOfRecords = await canDataRepository.CountAsync(filter, cancellationToken);
                return numberOfRecords;
            }
        }
    }
}
