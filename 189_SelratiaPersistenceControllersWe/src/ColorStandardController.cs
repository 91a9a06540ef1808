/*
 * Handles ColorStandard entities at api/ColorStandard. The POST root returns the standards matched
 * by a ColorStandardFilterSet, and api/ColorStandard/PostCount returns how many match. Both run
 * under LoadSaveHandlersDisabledContext, and the remaining endpoints come from
 * ControllerBase<ColorStandard>.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ColorStandardController(IColorStandardRepository repository) : ControllerBase<ColorStandard>(repository)
    {
        /// <summary>
        /// Captured from the primary-constructor parameter that is also passed to the base, so both
        /// fields share one repository.
        /// </summary>
        private readonly IColorStandardRepository colorStandardRepository = repository;

        [HttpPost]
        public async Task<IEnumerable<ColorStandard>> Post([FromBody] ColorStandardFilterSet filter, CancellationToken cancellationToken)
        {
            // The context wraps the awaited call, so it is disposed only after the query result or
            // its exception is available.
            using (new LoadSaveHandlersDisabledContext())
            {
                var entities = await colorStandardRepository.GetByFilterAsync(filter, cancellationToken);
                return entities;
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ColorStandardFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var count = await colorStandardRepository.CountAsync(filter, cancellationToken);
                return count;
            }
        }
    }
}
