/*
 * Deletes a closed assignment for the platform in the route and lets the service propagate the
 * deletion. The action parses the posted DTO's four string identifiers to Guids, sets the
 * platform, calls IClosedAssignmentService.DeleteEntryAndPropagate, and then echoes the DTO back
 * unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
/// API controller for closed assignment management.
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Transactional]
public class ClosedAssignmentController : ControllerBase
{
    private readonly IClosedAssignmentService closedAssignmentService;
    private readonly IColibriPlatformProvider platformProvider;

    /// <summary>
    /// Creates a new instance of <see cref="ClosedAssignmentController"/>.
    /// </summary>
    public ClosedAssignmentController(
        IClosedAssignmentService closedAssignmentService,
        IColibriPlatformProvider platformProvider
        )
    {
        this.closedAssignmentService = closedAssignmentService;
        this.platformProvider = platformProvider;
    }

    [HttpPost("{platform}/closedAssignment/delete")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<ClosedAssignmentDeleteDto>> DeleteCollection(string platform, ClosedAssignmentDeleteDto dto)
    {
        // The TryParse results are ignored: an id that is null, empty or malformed, such as "abc",
        // leaves its Guid at Guid.Empty, and that value is still passed on.
        Guid.TryParse(dto.ColorId, out var colorId);
        Guid.TryParse(dto.ShadeId, out var shadeId);
        Guid.TryParse(dto.RecipeId, out var recipeId);
        Guid.TryParse(dto.ProductId, out var productId);

        this.platformProvider.SetPlatformId(platform);
        // The argument order differs from the DTO's constructor: here it is color, product,
        // recipe, shade.
        await this.closedAssignmentService.DeleteEntryAndPropagate(colorId, productId, recipeId, shadeId);

        return dto;
    }
}
