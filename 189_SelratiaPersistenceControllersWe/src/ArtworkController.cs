/*
 * Lets authenticated callers query Artwork entities with an ArtworkFilterSet posted as JSON. It
 * returns either the list of matches or, at PostCount, just how many there are. The filter goes
 * unchanged to IArtworkRepository inside a LoadSaveHandlersDisabledContext, which is disposed
 * after the awaited call returns.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ArtworkController : ControllerBase<Artwork>
    {
        /// <summary>
        /// Holds the same IArtworkRepository instance that the constructor passes to the base
        /// class, typed so the filter overloads can be called.
        /// </summary>
        private readonly IArtworkRepository designRepository;

        public ArtworkController(IArtworkRepository designRepository) : base(designRepository)
        {
            this.designRepository = designRepository;
        }

        [HttpPost]
        public async Task<IList<Artwork>> Post([FromBody] ArtworkFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var result = await designRepository.GetByFilterAsync(filter, cancellationToken);
                return result;
            }
        }

        [HttpPost]
        [Route("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ArtworkFilterSet filter, CancellationToken cancellationToken)
        {
            // Same scope as Post; an exception from CountAsync still disposes the context on the
            // way out of the using block.
            using (new LoadSaveHandlersDisabledContext())
            {
                var numberOfRecords = await designRepository.CountAsync(filter, cancellationToken);
                return numberOfRecords;
            }
        }
    }
}
