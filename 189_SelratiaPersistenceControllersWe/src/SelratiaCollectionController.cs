/*
 * Gives authenticated callers filtered access to ColibriCollection entities at
 * api/SelratiaCollection. It takes a plain FilterSet from the body and returns either the matches
 * or, at PostCount, their count. IColibriCollectionRepository does the work, always inside a
 * LoadSaveHandlersDisabledContext that closes once the awaited call returns.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class SelratiaCollectionController : ControllerBase<ColibriCollection>
    {
        /// <summary>
        /// Stores the same instance the constructor passes to the base class; the typed interface
        /// is needed for GetByFilterAsync and CountAsync.
        /// </summary>
        private readonly IColibriCollectionRepository repository;

        public SelratiaCollectionController(IColibriCollectionRepository repository) : base(repository)
        {
            this.repository = repository;
        }


        [HttpPost]
        public async Task<IEnumerable<ColibriCollection>> Post([FromBody] FilterSet filter, CancellationToken cancellationToken)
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
            // Counting takes the same FilterSet type as Post, and the forwarded request-abort
            // token lets a cancelled request stop the count.
            using (new LoadSaveHandlersDisabledContext())
            {
                var numberOfRecords = await repository.CountAsync(filter, cancellationToken);
                return numberOfRecords;
            }
        }
    }
}
