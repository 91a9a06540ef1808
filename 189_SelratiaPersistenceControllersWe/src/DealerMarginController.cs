/*
 * Exposes filtered search and count for dealer margins over HTTP, passing the posted filter set
 * unchanged to the repository. The remaining endpoints come from ControllerBase<DealerMargin>,
 * which receives the same repository through the constructor.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class DealerMarginController : ControllerBase<DealerMargin>
    {
        /// <summary>
        /// The same instance given to the base class, kept with its specific interface for the
        /// filter queries.
        /// </summary>
        private readonly IDealerMarginRepository dealerMarginRepository;

        public DealerMarginController(IDealerMarginRepository repository)
            : base(repository)
        {
            dealerMarginRepository = repository;
        }

        [HttpPost]
        public async Task<IEnumerable<DealerMargin>> Post([FromBody] DealerMarginFilterSet filter, CancellationToken cancellationToken)
        {
            return await dealerMarginRepository.GetByFilterAsync(filter, cancellationToken);
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] DealerMarginFilterSet filter, CancellationToken cancellationToken)
        {
            // Takes the same filter type as Post, so a client can get the total for a search
            // separately from its rows.
            return await dealerMarginRepository.CountAsync(filter, cancellationToken);
        }
    }
}
