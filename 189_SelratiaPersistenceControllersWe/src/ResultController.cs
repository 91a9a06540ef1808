/*
 * Serves Result records through two authenticated POST endpoints under api/Result. One returns the
 * records matching a ResultFilterSet and the other returns their count, both read through
 * IResultRepository.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Route("api/[controller]")]
[Authorize]
public class ResultController : ControllerBase<Result>
{
    private readonly IResultRepository resultRepository;

    public ResultController(IResultRepository repository) : base(repository)
    {
        resultRepository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<Result>> Post(
        [FromBody] ResultFilterSet filter,
        CancellationToken cancellationToken)
    {
        // The context is disposed only after the awaited call returns, so the whole query runs
        // inside the scope.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await resultRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// This resolves to POST api/Result/PostCount and takes the same filter type as Post, so
    /// sending the same body to both gives the records and their count.
    /// </summary>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] ResultFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await resultRepository.CountAsync(filter, cancellationToken);
        }
    }
}
