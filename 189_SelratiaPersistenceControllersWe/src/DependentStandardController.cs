/*
 * Exposes filtered search and count for dependent standards over HTTP, filtering with
 * SampleFilterSet. Both queries run inside a LoadSaveHandlersDisabledContext, and the base
 * controller receives the same repository for its shared endpoints.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class DependentStandardController : ControllerBase<DependentStandard>
    {
        /// <summary>
        /// The repository also given to the base class, kept with its specific interface for the
        /// filter queries.
        /// </summary>
        private readonly IDependentStandardRepository dependentStandardRepository;

        public DependentStandardController(IDependentStandardRepository repository)
            : base(repository)
        {
            dependentStandardRepository = repository;
        }

        [HttpPost]
        public async Task<IEnumerable<DependentStandard>> Post([FromBody] SampleFilterSet filter, CancellationToken cancellationToken)
        {
            // The using block covers the whole await, so the context is disposed only after the
            // repository task has finished.
            using (new LoadSaveHandlersDisabledContext())
            {
                return await dependentStandardRepository.GetByFilterAsync(filter, cancellationToken);
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] SampleFilterSet filter, CancellationToken cancellationToken)
        {
            // Counting runs under the same disabled context as Post, so both see the same
            // conditions.
            using (new LoadSaveHandlersDisabledContext())
            {
                return await dependentStandardRepository.CountAsync(filter, cancellationToken);
            }
        }
    }
}
