using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

/// <summary>
/// Serves dropdown values by fetching them from the external platform service, with no local
/// storage.
/// </summary>
public class CustomPropertiesController(IExternalPlatformService externalPlatformService) : BaseEvaluationController
{
    private readonly IExternalPlatformService _externalPlatformService = externalPlatformService;

    /// <summary>
    /// Returns values for custom properties based on type. This endpoint is designed to work with dropdowns, therefore
    /// it supports infinite pagination.<br />
    /// The values are loaded from the Platform service through the ExternalPlatformService.<br />
    /// This endpoint is called by the Eval-Centric app in the searchable filter dropdowns.
    /// </summary>
    /// <param name="request">Query object for the request</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>The matching custom property values</returns>
    [HttpGet("customPropertyValues")]
    [ProducesResponseType(typeof(CustomPropertyValuesResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> CustomPropertyValuesAsync([FromQuery] GetCustomPropertyValuesRequestDto request, CancellationToken ct)
    {
        // Paging values are passed through unchanged. Because the dropdown pages without end, the
        // client keeps asking for the next page until the results run out.
        var response = await this._externalPlatformService.GetCustomPropertyValuesAsync(request.PropertyTypeId, request.SearchTerm, request.PageSize, request.Page, ct);
        return Ok(response);
    }
}
