/*
 * Provides filtered reads of Breakdown entities to authenticated callers. A SampleFilterSet from
 * the request body is passed to IBreakdownRepository, which returns the matches at api/Breakdown
 * or their count at api/Breakdown/PostCount. Each awaited repository call runs entirely inside a
 * LoadSaveHandlersDisabledContext.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class BreakdownController : ControllerBase<Breakdown>
    {
        /// <summary>
        /// Holds the IBreakdownRepository given to the constructor, the same instance handed to the
        /// base class; every query in this controller goes through it.
        /// </summary>
        private readonly IBreakdownRepository substrateRepository;

        public BreakdownController(IBreakdownRepository repository) : base(repository)
        {
            substrateRepository = repository;
        }

        [HttpPost]
        public async Task<IEnumerable<Breakdown>> Post([FromBody] SampleFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var result = await substrateRepository.GetByFilterAsync(filter, cancellationToken);
                return result;
            }
        }

        [HttpPost]
        [Route("PostCount")]
        public async Task<int> PostCountAsync([FromBody] SampleFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var numberOfRecords = await substrateRepository.CountAsync(filter, cancellationToken);
                return numberOfRecords;
            }
        }
    }
}
