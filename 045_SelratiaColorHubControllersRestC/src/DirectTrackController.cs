/*
 * Exposes direct-track recipe endpoints and hands each request to one of two facades, returning
 * the facade's response unchanged. The assign endpoint takes the platform as an argument and
 * stores it in the shared platform provider before the facade runs. The recipe-only endpoints take
 * no platform argument and only read the id the provider already holds, for their log line. Each
 * method logs a debug line with the platform and the number of recipes before delegating.
 */
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Controller;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.ColorHub.Abstractions.Dtos.FastTrack;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Transactional]
public class DirectTrackController : DirectTrackControllerBase
{
    /// <summary>
    /// Serves only the combined push, assign and forward flow; the recipe-only endpoints go through
    /// the other facade.
    /// </summary>
    private readonly DirectTrackFacade DirectTrackFacade;
    private readonly ILogger<DirectTrackController> logger;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly PushRecipeOnlyFacade pushRecipeOnlyFacade;

    public DirectTrackController(
        IColibriPlatformProvider platformProvider,
        ILogger<DirectTrackController> logger,
        DirectTrackFacade DirectTrackFacade,
        PushRecipeOnlyFacade pushRecipeOnlyFacade)
    {
        this.platformProvider = platformProvider;
        this.logger = logger;
        this.DirectTrackFacade = DirectTrackFacade;
        this.pushRecipeOnlyFacade = pushRecipeOnlyFacade;
    }

    public override async Task<ActionResult<DirectTrackPushAndForwardRecipeAndAssignResponseDto>>
        DirectTrackControllerPushRecipeAndAssign(string platform,
            DirectTrackPushRecipeAndAssignRequestDto recipesDto, CancellationToken ct = default)
    {
        // Stored first so the provider already holds this request's platform when the facade call
        // is awaited.
        this.platformProvider.SetPlatformId(platform);
        this.logger.LogDebug(
            """
            direct track on platform '{platform}' with '{num}' recipes.
            """,
            platform, recipesDto.Items.Count);

        var response = await this.DirectTrackFacade.PushAndAssignAndForwardRecipeAndAssign(recipesDto, ct);

        return response;
    }
    public override async Task<ActionResult<PushRecipeOnlyResponseDto>> PushRecipeOnly(
     PushRecipeOnlyRequestDto recipesDto, CancellationToken ct = default)
    {
        // The platform here comes from the provider rather than from an argument, because this
        // method has no platform parameter.
        this.logger.LogDebug(
            """
            push recipe only on platform '{platform}' with '{num}' recipes.
            """,
            this.platformProvider.GetPlatformId() , recipesDto.Recipes.Count);

        var response = await this.pushRecipeOnlyFacade.PushRecipeOnly(recipesDto, ct);
        return response;
    }

    public override async Task<ActionResult<PushAndForwardRecipeOnlyResponseDto>> PushAndForwardRecipeOnly(
     PushRecipeOnlyRequestDto recipesDto, CancellationToken ct = default)
    {
        this.logger.LogDebug(
            """
            push and forward recipe only on platform '{platform}' with '{num}' recipes.
            """,
            this.platformProvider.GetPlatformId(), recipesDto.Recipes.Count);

        // Differs from PushRecipeOnly only in the facade method it calls and the response type it
        // returns.
        var response = await this.pushRecipeOnlyFacade.PushAndForwardRecipeOnly(recipesDto, ct);
        return response;
    }

   /// <summary>
   /// Takes the same request type as the push endpoints but calls the facade's simulation method
   /// and returns a simulation result.
   /// </summary>
   public override async Task<ActionResult<SimulatePushResponseDto>> SimulatePushRecipeOnly(
     PushRecipeOnlyRequestDto recipesDto, CancellationToken ct = default)
    {
        this.logger.LogDebug(
            """
            simulate push recipe only on platform '{platform}' with '{num}' recipes.
            """,
            this.platformProvider.GetPlatformId(), recipesDto.Recipes.Count);

        var response = await this.pushRecipeOnlyFacade.SimulatePushRecipeOnly(recipesDto);
        return response;
    }

}
