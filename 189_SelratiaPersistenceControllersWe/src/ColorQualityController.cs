/*
 * Publishes ColorQuality entities at api/ColorQuality. It adds filtered search and count actions
 * to the generic CRUD actions. Each action deserializes a ColorQualityFilterSet from the POST body
 * and passes it, with the request's cancellation token, to the typed repository. Both calls run
 * inside a LoadSaveHandlersDisabledContext, as the base class's own reads and saves do.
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
    public class ColorQualityController(IColorQualityRepository repository) : ControllerBase<ColorQuality>(repository)
    {
        private readonly IColorQualityRepository colorQualityRepository = repository;

        [HttpPost]
        public async Task<IEnumerable<ColorQuality>> Post([FromBody] ColorQualityFilterSet filter, CancellationToken cancellationToken)
        {
            // The using block spans the await, so the context stays undisposed until the query's
            // task finishes, even if the code resumes on another thread.
            using (new LoadSaveHandlersDisabledContext())
            {
                var entities = await colorQualityRepository.GetByFilterAsync(filter, cancellationToken);
                return entities;
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ColorQualityFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var count = await colorQualityRepository.CountAsync(filter, cancellationToken);
                return count;
            }
        }
    }
}
