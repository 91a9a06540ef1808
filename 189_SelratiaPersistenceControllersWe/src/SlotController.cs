/*
 * Serves Slot entities over two authenticated POST endpoints under api/Slot that take a
 * SlotFilterSet. One lists the matches and the other counts them, both through ISlotRepository
 * inside a LoadSaveHandlersDisabledContext.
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
public class SlotController : ControllerBase<Slot>
{
    private readonly ISlotRepository repository;

    /// <summary>
    /// The parameter shadows the field, hence the this. qualifier on the assignment.
    /// </summary>
    public SlotController(ISlotRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<Slot>> Post(
        [FromBody] SlotFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await repository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// The count endpoint accepts the same SlotFilterSet as Post, so one request body serves both.
    /// </summary>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] SlotFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await repository.CountAsync(filter, cancellationToken);
        }
    }
}
