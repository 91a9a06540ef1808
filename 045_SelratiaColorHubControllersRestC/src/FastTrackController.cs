/*
 * Serves the fast-track endpoints that push recipes and shades for one product and collection. The
 * plain push splits the request items into batches through the batching service, sends each batch
 * to the facade as its own request, and merges the per-batch results into one response. The
 * forward variant passes the whole request to the facade in a single call. Both endpoints first
 * store the route platform in the shared platform provider.
 */
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Controller;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Transactional]
public class FastTrackController : FastTrackControllerBase
{
    private readonly IBatchingService batchingService;
    private readonly FastTrackFacade fastTrackFacade;
    private readonly IColibriPlatformProvider platformProvider;

    public FastTrackController(
        IColibriPlatformProvider platformProvider,
        ILogger<FastTrackController> logger,
        FastTrackFacade fastTrackFacade,
        IBatchingService batchingService)
    {
        this.platformProvider = platformProvider;
        this.fastTrackFacade = fastTrackFacade;
        this.batchingService = batchingService;
    }

    public override async Task<ActionResult<Abstractions.Dtos.FastTrack.FastTrackPushRecipeAndShadeResponseDto>>
        PushRecipeAndShade(string platform, Abstractions.Dtos.FastTrack.FastTrackRecipeAndShadeRequestDto request,
            CancellationToken ct = default)
    {
        platformProvider.SetPlatformId(platform);
        // These three lists collect results across all batches; the callback appends to them, so
        // their order follows the order in which the batching service invokes it.
        var allCreatedOrUpdatedShades = new List<Abstractions.Dtos.PosShadeDto>();
        var allCreatedOrUpdatedRecipes = new List<Abstractions.Dtos.PosRecipeDto>();
        var allErrors = new List<string>();

        await batchingService.ProcessInBatches(request.Items, async (batch) =>
        {
            // Each batch request reuses the original product and collection ids and carries only
            // its own slice of items; for example, five items split into batches of three and two
            // give two facade calls with the same ids.
            var batchRequest = new Abstractions.Dtos.FastTrack.FastTrackRecipeAndShadeRequestDto(request.ProductId, request.CollectionId, batch.ToList());
            var batchResponse = await fastTrackFacade.PushAndAssignRecipeAndShade(batchRequest, ct);

            allCreatedOrUpdatedShades.AddRange(batchResponse.CreatedOrUpdatedShades);
            allCreatedOrUpdatedRecipes.AddRange(batchResponse.CreatedOrUpdatedRecipes);
            allErrors.AddRange(batchResponse.Errors);

            return batchResponse;
        });

        // The callback does not inspect a batch's errors before returning, so any reported errors
        // are merged into this combined response along with the shades and recipes.
        var combinedResponse = new Abstractions.Dtos.FastTrack.FastTrackPushRecipeAndShadeResponseDto(
            allCreatedOrUpdatedShades, allCreatedOrUpdatedRecipes, allErrors);

        return new ActionResult<Abstractions.Dtos.FastTrack.FastTrackPushRecipeAndShadeResponseDto>(combinedResponse);
    }

    public override async Task<ActionResult<Abstractions.Dtos.FastTrack.FastTrackPushPushAndForwardRecipeAndShadeResponseDto>>
        PushAndAssignAndForwardRecipeAndShade(string platform,
            Abstractions.Dtos.FastTrack.FastTrackRecipeAndShadeRequestDto request, CancellationToken ct = default)
    {
        this.platformProvider.SetPlatformId(platform);
        var response = await this.fastTrackFacade.PushAndAssignAndForwardRecipeAndShade(request, ct);
        return response;
    }

}
