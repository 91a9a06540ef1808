/*
 * Declares the fast-track HTTP contract as an abstract ASP.NET Core controller; a derived class
 * implements both PUT actions, which take the same request DTO and differ only in response type.
 * The {platform} segment in the class route binds by name to each action's platform argument, and
 * the cancellation token is bound from the request.
 */
using Selratia.ColorHub.Abstractions.Dtos.FastTrack;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Abstractions.Controller;

/// <summary>
/// FastTrackController
/// </summary>
[Route(FastTrackControllerBaseRoute)]
[Produces("application/json")]
[ApiController]
public abstract class FastTrackControllerBase
{
    /// <summary>
    /// Has no leading slash, so each action template is appended to it rather than replacing it.
    /// </summary>
    public const string FastTrackControllerBaseRoute = "api/{platform}/fasttrack"; 
    public const string FastTrackControllerRequestEndpoint = "request";
    /// <summary>
    /// Joined with the class route, a PUT reaches api/{platform}/fasttrack/push-recipe-and-shade,
    /// for example api/web/fasttrack/push-recipe-and-shade when platform is web.
    /// </summary>
    public const string FastTrackControllerPushRecipeAndShadeEndpoint = "push-recipe-and-shade";
    /// <summary>
    /// Editing any of these constants changes the URL that is served.
    /// </summary>
    public const string FastTrackControllerPushAndForwardRecipeAndShadeEndpoint = "push-and-forward-recipe-and-shade";
    
    /// <summary>
    /// Push recipe and shade
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="request"></param>
    /// <returns></returns>
    [HttpPut(FastTrackControllerPushRecipeAndShadeEndpoint)]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<FastTrackPushRecipeAndShadeResponseDto>> PushRecipeAndShade(string platform, FastTrackRecipeAndShadeRequestDto request, CancellationToken ct = default);
    
    /// <summary>
    /// Push and forward recipe and shade to next backend
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="request"></param>
    /// <returns></returns>
    [HttpPut(FastTrackControllerPushAndForwardRecipeAndShadeEndpoint)]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<FastTrackPushPushAndForwardRecipeAndShadeResponseDto>> PushAndAssignAndForwardRecipeAndShade(string platform, FastTrackRecipeAndShadeRequestDto request, CancellationToken ct = default);
}
