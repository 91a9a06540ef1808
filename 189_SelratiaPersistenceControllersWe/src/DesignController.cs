/*
 * Exposes filtered search and count for designs over HTTP, passing a DesignFilterSet to the
 * repository. Each query runs inside a LoadSaveHandlersDisabledContext that stays active until the
 * awaited call completes; other endpoints come from ControllerBase<Design>.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.BrandAggregate;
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
    public class DesignController : ControllerBase<Design>
    {
        /// <summary>
        /// Same instance passed to the base constructor, kept for the filter and count calls.
        /// </summary>
        private readonly IDesignRepository designRepository;

        public DesignController(IDesignRepository designRepository)
            : base(designRepository)
        {
            this.designRepository = designRepository;
        }

        [HttpPost]
        public async Task<IList<Design>> Post([FromBody] DesignFilterSet filter, CancellationToken cancellationToken)
        {
            // Disposal happens after the await returns, so the context covers the full
            // asynchronous query.
            using (new LoadSaveHandlersDisabledContext())
            {
                return await designRepository.GetByFilterAsync(filter, cancellationToken);
            }
        }
        
        /// <summary>
        /// Uses the same filter type and the same context as Post.
        /// </summary>
        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] DesignFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                return await designRepository.CountAsync(filter, cancellationToken);
            }
        }
    }
}
