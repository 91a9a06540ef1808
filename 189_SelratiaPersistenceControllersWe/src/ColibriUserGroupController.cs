/*
 * Serves ColibriUserGroup records under api/ColibriUserGroup. The inherited actions list, fetch
 * and save the groups. Two POST actions take a ColibriUserGroupFilterSet from the body and return
 * either the matching groups or only how many match. Unlike the base actions, these two call the
 * repository without a LoadSaveHandlersDisabledContext around them.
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
    public class ColibriUserGroupController(IColibriUserGroupRepository repository) : ControllerBase<ColibriUserGroup>(repository)
    {
        /// <summary>
        /// The primary-constructor parameter also goes to the base; this field keeps it typed for
        /// the filter-set overloads.
        /// </summary>
        private readonly IColibriUserGroupRepository colibriUserGroupRepository = repository;

        [HttpPost]
        public async Task<IEnumerable<ColibriUserGroup>> Post([FromBody] ColibriUserGroupFilterSet filter, CancellationToken cancellationToken)
        {
            var entities = await colibriUserGroupRepository.GetByFilterAsync(filter, cancellationToken);
            return entities;
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ColibriUserGroupFilterSet filter, CancellationToken cancellationToken)
        {
            var count = await colibriUserGroupRepository.CountAsync(filter, cancellationToken);
            return count;
        }
    }
}
