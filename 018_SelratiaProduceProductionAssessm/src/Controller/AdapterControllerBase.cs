/*
 * Declares the HTTP contract an adapter implements: fetch one assessment request by sample
 * barcode, search requests by text, and accept a posted result. Subclasses supply the bodies,
 * while the attributes here fix the routes, JSON output and the authorization requirement for all
 * three actions.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Controller;

[Authorize]
[Route("api/v1/production-assessment/adapter")]
[Produces("application/json")]
[ApiController]
public abstract class AdapterControllerBase
{
    /// <summary>
    /// Routes combine with the class prefix, so GET
    /// api/v1/production-assessment/adapter/requests/ABC123 binds "ABC123" to sampleBarcode.
    /// </summary>
    [HttpGet("requests/{sampleBarcode}")]
    [ProducesResponseType(typeof(AssessmentRequestDto), 200)]
    public abstract Task<ActionResult<AssessmentRequestDto>> GetRequestAsync(string sampleBarcode, CancellationToken ct = default);

    [HttpPost("search")]
    [ProducesResponseType(typeof(AssessmentSearchResponseDto[]), 200)]
    public abstract Task<ActionResult<AssessmentSearchResponseDto[]>> SearchAsync([FromBody] AssessmentSearchRequestDto searchRequestDto, CancellationToken ct = default);

    [HttpPost("results")]
    [ProducesResponseType(200)]
    public abstract Task<ActionResult> PostResultAsync([FromBody] AssessmentResultDto assessmentResult, CancellationToken ct = default);
}
