/*
 * Makes SpectrumCondition records queryable by authenticated clients. POST api/SpectrumCondition
 * filters them with a general FilterSet and returns the matches, and the PostCount route returns
 * how many match.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class SpectrumConditionController : ControllerBase<SpectrumCondition>
{
    /// <summary>
    /// Keeps the repository under its specific interface, and the same instance is also given to
    /// the base class.
    /// </summary>
    private readonly ISpectrumConditionRepository repository;

    public SpectrumConditionController(ISpectrumConditionRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<SpectrumCondition>> Post(
        [FromBody] FilterSet filter,
        CancellationToken cancellationToken)
    {
        // Awaiting within the using block defers disposal of the scope until the repository has
        // returned.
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
