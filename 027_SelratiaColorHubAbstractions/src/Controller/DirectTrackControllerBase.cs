using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Abstractions.Controller;

/// <summary>
/// DirectTrackController
/// </summary>
[Route(DirectTrackControllerBaseRoute)]
[Produces("application/json")]
[ApiController]
public abstract class DirectTrackControllerBase
{
    /// <summary>
    /// Template route with a platform segment; only the assign-directly action is relative to it,
    /// the other three endpoints start with a slash and so ignore this prefix and take no platform.
    /// </summary>
    public const string DirectTrackControllerBaseRoute = "api/{platform}/direct-track"; 
    
    /// <summary>
    /// Leading slash makes this an absolute route, so it does not sit under the platform route
    /// above.
    /// </summary>
    public const string PushRecipeOnlyEndpoint = "/api/direct-track/push-recipe-only";  
    
    public const string PushAndForwardRecipeOnlyEndpoint = "/api/direct-track/push-and-forward-recipe-only";  

    /// <summary>
    /// Simulate endpoint shares the request shape of the real push, so the same payload can be
    /// tried before pushing.
    /// </summary>
    public const string SimulatePushRecipeOnlyEndpoint = "/api/direct-track/simulate-push-recipe-only";
    /// <summary>
    /// Relative to the class route, so the full path is
    /// api/{platform}/direct-track/push-recipe-and-assign-directly.
    /// </summary>
    public const string DirectTrackControllerPushRecipeAndAssignDirectlyEndpoint = "push-recipe-and-assign-directly";
    
    /// <summary>
    /// Push recipe and shade and assign them directly
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="recipesDto"></param>
    /// <returns></returns>
    [HttpPut(DirectTrackControllerPushRecipeAndAssignDirectlyEndpoint)]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<DirectTrackPushAndForwardRecipeAndAssignResponseDto>> DirectTrackControllerPushRecipeAndAssign(string platform, DirectTrackPushRecipeAndAssignRequestDto recipesDto, CancellationToken ct = default);
    
    /// <summary>
    /// Push recipe only
    /// </summary>
    /// <param name="recipesDto"></param>
    /// <returns></returns>
    [HttpPut(PushRecipeOnlyEndpoint)]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<PushRecipeOnlyResponseDto>> PushRecipeOnly(PushRecipeOnlyRequestDto recipesDto, CancellationToken ct = default);
    
    /// <summary>
    /// Push and forward recipe to another configured PLM API
    /// </summary>
    /// <param name="recipesDto"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    [HttpPut(PushAndForwardRecipeOnlyEndpoint)]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<PushAndForwardRecipeOnlyResponseDto>> PushAndForwardRecipeOnly(PushRecipeOnlyRequestDto recipesDto, CancellationToken ct = default);

    /// <summary>
    /// Simulates a PUT with the PushRecipeOnly for direct track users
    /// </summary>
    /// <param name="recipesDto"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    [HttpPut(SimulatePushRecipeOnlyEndpoint)]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<SimulatePushResponseDto>> SimulatePushRecipeOnly(PushRecipeOnlyRequestDto recipesDto, CancellationToken ct = default);
}
