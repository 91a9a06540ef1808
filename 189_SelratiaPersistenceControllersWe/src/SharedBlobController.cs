/*
 * Exposes SharedBlob records to authenticated clients. POST api/SharedBlob returns the blobs
 * matching a plain FilterSet, and POST api/SharedBlob/PostCount returns their count.
 */
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class SharedBlobController : ControllerBase<SharedBlob>
{
    /// <summary>
    /// Held in addition to the instance the base class receives, typed as ISharedBlobRepository.
    /// </summary>
    private readonly ISharedBlobRepository repository;

    public SharedBlobController(ISharedBlobRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    /// <summary>
    /// Takes the general FilterSet rather than an entity-specific filter type.
    /// </summary>
    [HttpPost]
    public async Task<IEnumerable<SharedBlob>> Post(
        [FromBody] FilterSet filter,
        CancellationToken cancellationToken)
    {
        // The await inside the using keeps the scope alive until the query's task completes.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await repository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] FilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await Repository.CountAsync(filter, cancellationToken);
        }
    }
}
