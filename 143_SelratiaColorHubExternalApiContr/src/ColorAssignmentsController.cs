/*
 * Searches color assignments. The posted ColorAssignmentSearchDto is checked, the route's platform
 * is stored on the provider, and a ColorAssignmentSearchFilter built from the recipe ids is sent
 * to IColorAssignmentService. The list it returns is passed back as is.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

/// <summary>
/// Does not derive from ControllerBase, so it has no Ok, StatusCode or Response helpers, and its
/// action returns its list directly.
/// </summary>
[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class ColorAssignmentsController
{
    private readonly IColorAssignmentService colorAssignmentService;
    private readonly ILogger<ColorAssignmentsController> logger;
    private readonly IColibriPlatformProvider platformProvider;

    public ColorAssignmentsController(ILogger<ColorAssignmentsController> logger,
        IColibriPlatformProvider platformProvider,
        IColorAssignmentService colorAssignmentService)
    {
        this.logger = logger;
        this.colorAssignmentService = colorAssignmentService;
        this.platformProvider = platformProvider;
    }

    #region Color Assignments

    [HttpPost("{platform}/search")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<IList<ColorAssignmentDto>> SearchAssignments(string platform, ColorAssignmentSearchDto searchDto)
    {
        Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchAssignments));

        if (this.logger.IsEnabled(LogLevel.Debug)) {
            this.logger.LogDebug("search assignments");
        }

        // Set after the argument check and before the search, so a rejected request never changes
        // the provider.
        this.platformProvider.SetPlatformId(platform);

        // Only RecipeIds is taken from the body; an empty id list is forwarded unchanged.
        var assignments = await this.colorAssignmentService.Search(
            new ColorAssignmentSearchFilter(searchDto.RecipeIds)
        );

        return assignments;
    }

    #endregion
}
