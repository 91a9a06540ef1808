/*
 * Exposes the extended search over HTTP: the posted filter set goes to the repository for either
 * the matching results or their count. Both calls run inside a LoadSaveHandlersDisabledContext,
 * and this controller has no generic base endpoints.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Search;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ExtendedSearchController : ControllerBase
    {
        /// <summary>
        /// The only dependency; both endpoints delegate to it.
        /// </summary>
        private readonly IExtendedSearchRepository repository;

        public ExtendedSearchController(IExtendedSearchRepository repository)
        {
            this.repository = repository;
        }

        [HttpPost]
        public async Task<IEnumerable<SearchResult>> Post([FromBody] ExtendedSearchFilterSet filter, CancellationToken cancellationToken)
        {
            // The context stays active for the whole awaited search and is disposed once it
            // completes.
            using (new LoadSaveHandlersDisabledContext())
            {
                return await repository.GetByFilterAsync(filter, cancellationToken);
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ExtendedSearchFilterSet filter, CancellationToken cancellationToken)
        {
            // Counting uses the same filter type and context as Post, so the total matches the
            // search.
            using (new LoadSaveHandlersDisabledContext())
            {
                return await repository.CountAsync(filter, cancellationToken);
            }
        }
    }
}
