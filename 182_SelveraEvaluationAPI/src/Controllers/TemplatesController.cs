/*
 * Exposes HTTP endpoints to create, duplicate, list, read, update and delete templates, plus one
 * endpoint that returns mock preview-grid data. Each action passes its bound request or route id,
 * with the cancellation token, to ITemplateService, or for the preview to MockAttributeDataFacade,
 * and wraps the result in a 200 response. Create, duplicate, update and delete require the
 * EditPaintTemplate policy and also pass the caller's id from User.UserId() to the service. The
 * read and preview actions carry no policy attribute of their own. Update also checks the
 * ArchiveEvaluation policy at runtime when the request archives.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Auth.Infrastructure.Extensions;
using Selvera.Evaluation.API.Internal.Authorization;
using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.API.Internal.Enumerations;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Application.Facades;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

/// <summary>
/// Holds no state beyond the three injected dependencies, so every request works only through them.
/// </summary>
public class TemplatesController : BaseEvaluationController
{
    private readonly ITemplateService _templateService;
    /// <summary>
    /// Used only by UpdateTemplateAsync, for an archive check that depends on the request body and
    /// so cannot be declared as an attribute.
    /// </summary>
    private readonly IAuthorizationService _authorizationService;
    private readonly MockAttributeDataFacade _mockAttributeDataFacade;

    public TemplatesController(
        ITemplateService templateService,
        IAuthorizationService authorizationService,
        MockAttributeDataFacade mockAttributeDataFacade)
    {
        _templateService = templateService;
        _authorizationService = authorizationService;
        _mockAttributeDataFacade = mockAttributeDataFacade;
    }

    /// <summary>
    /// The 409 and other error codes listed are not produced in this method body, which only ever
    /// returns Ok.
    /// </summary>
    [Authorize(Policy = EvaluationAuthorizationPolicies.EditPaintTemplate)]
    [HttpPost]
    [ProducesResponseType(typeof(CreateTemplateResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status403Forbidden)]
    [ProducesResponseType(StatusCodes.Status409Conflict)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> CreateTemplateAsync(CreateTemplateRequestDto request, CancellationToken ct)
    {
        // The caller's id comes from the authenticated principal and is passed to the service
        // alongside the request DTO.
        var currentUserId = User.UserId();
        var response = await _templateService.CreateTemplateAsync(request, currentUserId, ct);

        return Ok(response);
    }

    [Authorize(Policy = EvaluationAuthorizationPolicies.EditPaintTemplate)]
    [HttpPost("duplicate")]
    [ProducesResponseType(typeof(DuplicateTemplateResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status403Forbidden)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status409Conflict)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> DuplicateTemplateAsync(DuplicateTemplateRequestDto request, CancellationToken ct)
    {
        var currentUserId = User.UserId();
        var response = await _templateService.DuplicateTemplateAsync(request, currentUserId, ct);

        return Ok(response);
    }

    /// <summary>
    /// There is no Authorize attribute on this action, so only policies applied outside it govern
    /// access to the list and its extended variant.
    /// </summary>
    [HttpGet]
    [ProducesResponseType(typeof(GetAllTemplatesResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> GetAllTemplatesAsync(CancellationToken ct)
    {
        var response = await _templateService.GetAllTemplatesAsync(ct);
        return Ok(response);
    }

    [HttpGet("extended")]
    [ProducesResponseType(typeof(GetAllTemplatesDetailedResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> GetAllTemplatesExtendedAsync(CancellationToken ct)
    {
        // The extended route calls the detailed service method and returns
        // GetAllTemplatesDetailedResponseDto instead of the summary list.
        var response = await _templateService.GetAllTemplatesDetailedAsync(ct);
        return Ok(response);
    }

    [HttpGet("{templateId}")]
    [ProducesResponseType(typeof(GetTemplateResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> GetTemplateAsync(Guid templateId, CancellationToken ct)
    {
        // The templateId is bound from the route segment, and the listed 404 is not raised in this
        // method body.
        var response = await _templateService.GetTemplateAsync(templateId, ct);
        return Ok(response);
    }

    [Authorize(Policy = EvaluationAuthorizationPolicies.EditPaintTemplate)]
    [HttpPut]
    [ProducesResponseType(typeof(UpdateTemplateResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status403Forbidden)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> UpdateTemplateAsync(UpdateTemplateRequestDto request, CancellationToken ct)
    {
        // Archiving needs a second policy on top of EditPaintTemplate, and it is checked here
        // because only the bound body shows whether the call archives. For example, a user who
        // holds EditPaintTemplate but not ArchiveEvaluation gets 403 when archiving but can still
        // make other updates.
        if (request.IsArchiving())
        {
            var authorizationResult = await _authorizationService.AuthorizeAsync(
                User,
                EvaluationAuthorizationPolicies.ArchiveEvaluation);

            // The check runs before UpdateTemplateAsync, so a refused archive leaves the template
            // unchanged, and Forbid lets the authentication scheme produce the 403.
            if (!authorizationResult.Succeeded)
                return Forbid();
        }

        // Updates that do not archive skip the extra check and need only the attribute policy.
        var currentUserId = User.UserId();
        var response = await _templateService.UpdateTemplateAsync(request, currentUserId, ct);

        return Ok(response);
    }

    [Authorize(Policy = EvaluationAuthorizationPolicies.EditPaintTemplate)]
    [HttpDelete("{templateId}")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status403Forbidden)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> DeleteTemplateAsync(Guid templateId, CancellationToken ct)
    {
        // The action returns an empty 200 once the service call completes.
        await _templateService.DeleteTemplateAsync(templateId, ct);
        return Ok();
    }

    [HttpPost("retrieveMockPreviewGridData")]
    [ProducesResponseType(typeof(RetrieveMockPreviewGridDataResponseDto), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> RetrieveMockPreviewDataAsync(RetrieveMockPreviewGridDataRequestDto request, CancellationToken ct)
    {
        // This data is served by the facade rather than ITemplateService, and the action has no
        // policy attribute.
        var response = await _mockAttributeDataFacade.RetrieveMockPreviewGridDataAsync(request, ct);
        return Ok(response);
    }
}
