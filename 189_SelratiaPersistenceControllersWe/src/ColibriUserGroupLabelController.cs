/*
 * Serves ColibriUserGroupLabel records under api/ColibriUserGroupLabel. It pairs a filtered POST
 * query with a PostCount action, and both take the same ColibriUserGroupLabelFilterSet body. A
 * client can therefore ask for a page of rows and a total with one filter. Neither action sets up
 * a LoadSaveHandlersDisabledContext, while the inherited get and save actions do.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ColibriUserGroupLabelController(IColibriUserGroupLabelRepository repository) : ControllerBase<ColibriUserGroupLabel>(repository)
    {
        /// <summary>
        /// The same repository the base receives, kept as IColibriUserGroupLabelRepository because
        /// the filter-set calls live on that interface.
        /// </summary>
        private readonly IColibriUserGroupLabelRepository colibriUserGroupLabelRepository = repository;

        [HttpPost]
        public async Task<IEnumerable<ColibriUserGroupLabel>> Post([FromBody] ColibriUserGroupLabelFilterSet filter, CancellationToken cancellationToken)
        {
            var entities = await colibriUserGroupLabelRepository.GetByFilterAsync(filter, cancellationToken);
            return entities;
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ColibriUserGroupLabelFilterSet filter, CancellationToken cancellationToken)
        {
            var count = await colibriUserGroupLabelRepository.CountAsync(filter, cancellationToken);
            return count;
        }
    }
}
