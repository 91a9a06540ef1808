/*
 * Exposes ColibriUsage records under api/ColibriUsage. It adds a filtered query and a count to the
 * list, fetch and save endpoints inherited from ControllerBase<ColibriUsage>. Both added actions
 * read a FilterSet from the request body, so they are POSTs rather than GETs. Each runs its
 * repository call inside a LoadSaveHandlersDisabledContext, which is disposed only after the
 * awaited call completes or throws.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ColibriUsageController : ControllerBase<ColibriUsage>
    {
        /// <summary>
        /// Holds the same instance the base stores as Repository, typed as IColibriUsageRepository
        /// so that GetByFilterAsync can be called.
        /// </summary>
        private readonly IColibriUsageRepository repository;

        public ColibriUsageController(IColibriUsageRepository repository)
            : base(repository)
        {
            this.repository = repository;
        }

        [HttpPost]
        public async Task<IList<ColibriUsage>> Post([FromBody] FilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var entities = await repository.GetByFilterAsync(filter, cancellationToken);
                return entities;
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] FilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                // Counts through the inherited IRepository<ColibriUsage> field rather than the
                // typed one, but both point at one repository object.
                var count = await Repository.CountAsync(filter, cancellationToken);
                return count;
            }
        }
    }
}
