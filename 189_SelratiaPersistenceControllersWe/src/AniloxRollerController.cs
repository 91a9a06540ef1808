/*
 * Serves AniloxRoller lookups to authenticated callers under api/AniloxRoller. A filter posted in
 * the body goes straight to IAniloxRollerRepository, which returns either the matching rows as an
 * IList or, at the PostCount sub-route, their count. Both calls are wrapped in a
 * LoadSaveHandlersDisabledContext scope.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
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
    public class AniloxRollerController : ControllerBase<AniloxRoller>
    {
        private readonly IAniloxRollerRepository repository;

        public AniloxRollerController(IAniloxRollerRepository repository) : base(repository)
        {
            this.repository = repository;
        }

        [HttpPost]
        public async Task<IList<AniloxRoller>> Post([FromBody] FilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var result = await repository.GetByFilterAsync(filter, cancellationToken);
                return result;
            }
        }

        [HttpPost]
        [Route("PostCount")]
        public async Task<int> PostCountAsync([FromBody] FilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var numberOfRecords = await repository.CountAsync(filter, cancellationToken);
                return numberOfRecords;
            }
        }
    }
}
