using Asp.Versioning;
using Selratia.Auth.Infrastructure.Extensions;
using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Facades;
using Selvera.Evaluation.Application.Services.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

/// <summary>
/// Both routes map to the same actions, so unversioned calls keep working beside the v1.0 path.
/// </summary>
[ApiVersion("1.0")]
[Route("api/[controller]")]
[Route("api/v{version:apiVersion}/[controller]")]
public class BatchesController(IBatchService batchService, JobBatchFacade jobBatchFacade) : BaseEvaluationController
{
    private readonly IBatchService _batchService = batchService;
    private readonly JobBatchFacade _jobBatchFacade = jobBatchFacade;

    /// <summary>
    /// API for saving measurement to temporary batch, used in EvalCentric app.
    /// </summary>
    /// <param name="utcTimeOffset"> Time offset from UTC. Example: +10:00:00</param>
    /// <param name="request">The batch measurement request.</param>
    /// <param name="ct">The cancellation token.</param>
    [HttpPost("measurement")]
    [ProducesResponseType(typeof(SaveBatchMeasurementResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> SaveBatchMeasurementAsync(
        [FromHeader(Name = "Utc-Time-Offset")] string utcTimeOffset,
        [FromBody] SaveBatchMeasurementRequestDto request,
        CancellationToken ct)
    {
        // The raw offset header, for example "+10:00:00", is passed on unparsed, so its format is
        // checked further down.
        var response = await _batchService.SaveBatchMeasurementAsync(request, utcTimeOffset, ct);
        return Ok(response);
    }

    /// <summary>
    /// Saves colors similarly to import via file.
    /// </summary>
    /// <param name="utcTimeOffset"> Time offset from UTC. Example: +10:00:00</param>
    /// <param name="request">The batch import request.</param>
    /// <param name="ct">The cancellation token.</param>
    [HttpPost("import")]
    [ProducesResponseType(typeof(SaveBatchImportsResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> SaveBatchImportsAsync(
        [FromHeader(Name = "Utc-Time-Offset")] string utcTimeOffset,
        [FromBody] SaveBatchImportsRequestDto request,
        CancellationToken ct)
    {
        // The offset header is passed through as text, the same way as in the measurement save.
        var response = await _batchService.SaveBatchImportsAsync(request, utcTimeOffset, ct);
        return Ok(response);
    }

    /// <summary>
    /// Exclude batch colors from reports and calculations.
    /// </summary>
    /// <param name="id">Batch id</param>
    /// <param name="exclude">Whether the batch is to be excluded.</param>
    /// <param name="ct">The cancellation token.</param>
    [HttpPost("{id}/exclude")]
    [ProducesResponseType(typeof(ExcludeBatchResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> ExcludeBatchAsync([FromRoute] Guid id, [FromQuery] Boolean exclude, CancellationToken ct)
    {
        // The caller's user id comes from the authenticated principal, never from the request, so
        // the facade can record who made the change.
        ExcludeBatchResponseDto response = await this._jobBatchFacade.ExcludeBatchAsync(id, exclude, User.UserId(), ct);
        return Ok(response);
    }

    /// <summary>
    /// Delete batch.
    /// </summary>
    /// <param name="id">Batch id</param>
    /// <param name="ct">The cancellation token.</param>
    [HttpDelete("{id}")]
    [ProducesResponseType(typeof(DeleteBatchResponseDto), 200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(409)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> DeleteBatchAsync([FromRoute] Guid id, CancellationToken ct)
    {
        // The facade receives the caller's id. A 409 is documented for deletes, so a conflicting
        // batch state is reported from there.
        DeleteBatchResponseDto response = await this._jobBatchFacade.DeleteBatchAsync(id, User.UserId(), ct);
        return Ok(response);
    }

    /// <summary>
    /// Update batch name.
    /// </summary>
    /// <param name="id">Batch id</param>
    /// <param name="request">The rename request.</param>
    /// <param name="ct">The cancellation token.</param>
    [HttpPatch("{id}/name")]
    [ProducesResponseType(typeof(RenameBatchResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(409)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> RenameBatchAsync([FromRoute] Guid id, [FromBody] RenameBatchRequestDto request, CancellationToken ct)
    {
        // Only the name field of the body is forwarded. A 409 is documented here too, so the
        // facade can refuse a conflicting name.
        RenameBatchResponseDto response = await this._jobBatchFacade.RenameBatchAsync(id, request.Name, User.UserId(), ct);
        return Ok(response);
    }
}
