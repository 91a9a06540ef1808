/*
 * Handles ColorantSet entities at api/ColorantSet. Filtered listing and counting are POST actions
 * that take a ColorantSetFilterSet from the body and forward it, with the cancellation token, to
 * IColorantSetRepository. Each call is scoped by a LoadSaveHandlersDisabledContext. Plain get and
 * save come from the generic base.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ColorantSetController(IColorantSetRepository repository) : ControllerBase<ColorantSet>(repository)
    {
        /// <summary>
        /// Kept under its specific interface because GetByFilterAsync and CountAsync with a
        /// ColorantSetFilterSet are called on it.
        /// </summary>
        private readonly IColorantSetRepository colorantSetRepository = repository;

        [HttpPost]
        public async Task<IEnumerable<ColorantSet>> Post([FromBody] ColorantSetFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var entities = await colorantSetRepository.GetByFilterAsync(filter, cancellationToken);
                return entities;
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ColorantSetFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var count = await colorantSetRepository.CountAsync(filter, cancellationToken);
                return count;
            }
        }
    }
}
