/*
 * Exposes one read endpoint that returns the detail of a single imported color. The color id from
 * the route and the job id from the query go straight to the import service, and its result is
 * returned as 200.
 */
using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Services.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

public class ImportedColorsController(IImportService importService) : BaseEvaluationController
{
    private readonly IImportService _importService = importService;

    /// <summary>
    /// Get detail of imported color
    /// </summary>
    [HttpGet("{importedColorId}")]
    [ProducesResponseType(typeof(GetColorDetailResponseDto), 200)]
    [ProducesResponseType(404)]
    public async Task<IActionResult> GetColorDetailAsync([FromRoute] Guid importedColorId, [FromQuery] Guid jobId, CancellationToken ct = default)
    {
        var response = await _importService.GetColorDetailAsync(importedColorId, jobId, ct);
        return base.Ok(response);
    }
}
