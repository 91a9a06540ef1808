/*
 * Serves ThicknessDefinition records to authenticated clients. POST api/ThicknessDefinition
 * returns those matching a ThicknessDefinitionFilterSet, and POST
 * api/ThicknessDefinition/PostCount returns how many match, both through the typed repository.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class ThicknessDefinitionController : ControllerBase<ThicknessDefinition>
{
    /// <summary>
    /// This is the same repository instance that the base constructor receives.
    /// </summary>
    private readonly IThicknessDefinitionRepository repository;

    public ThicknessDefinitionController(IThicknessDefinitionRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    /// <summary>
    /// The action names Post and PostCountAsync do not shape the URLs. The attribute routes do,
    /// giving the bare controller route and PostCount.
    /// </summary>
    [HttpPost]
    public async Task<IEnumerable<ThicknessDefinition>> Post(
        [FromBody] ThicknessDefinitionFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await repository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] ThicknessDefinitionFilterSet filter,
        CancellationToken cancellationToken)
    {
        // The count is awaited inside the scope, so disposal follows completion.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await repository.CountAsync(filter, cancellationToken);
        }
    }
}
