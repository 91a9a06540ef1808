/*
 * Sends recipe-related requests to a hub endpoint chosen by the caller and returns the typed
 * response. Every method serializes its payload with the injected HubClientService. It sends the
 * payload by PUT, or by POST for the two recipe-collection pushes. It then hands the HTTP response
 * to the response interpreter to read the expected DTO. The class keeps no state beyond its
 * injected collaborators, so calls are independent.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.ColorHub.Abstractions.Dtos.FastTrack;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Concerns.DaltelixHub;

public class HubPushAndForwardService : IHubPushAndForwardService
{
    private readonly HubClientService hubClientService;
    private readonly IConcernHttpClient concernHttpClient;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    /// <summary>
    /// HubClientService is taken as a concrete class, not an interface, and supplies only
    /// serialization here.
    /// </summary>
    public HubPushAndForwardService(HubClientService hubClientService, IConcernHttpClient concernHttpClient, IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.hubClientService = hubClientService;
        this.concernHttpClient = concernHttpClient;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    /// <summary>
    /// The caller builds the full URL. new Uri throws UriFormatException for a relative or
    /// malformed string before any request is sent.
    /// </summary>
    public async Task<DirectTrackPushAndForwardRecipeAndAssignResponseDto> SendAsync(string uri, DirectTrackPushRecipeAndAssignRequestDto dto, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PutAsync(new Uri(uri), hubClientService.Serialize(dto), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<DirectTrackPushAndForwardRecipeAndAssignResponseDto>(responseMessage, ct);
    }

    public async Task<FastTrackPushPushAndForwardRecipeAndShadeResponseDto> SendAsync(string uri, FastTrackRecipeAndShadeRequestDto request, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PutAsync(new Uri(uri), hubClientService.Serialize(request), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<FastTrackPushPushAndForwardRecipeAndShadeResponseDto>(responseMessage, ct);
    }

    /// <summary>
    /// Sends the recipe collection as one POST body. Status handling and parsing are left to the
    /// interpreter.
    /// </summary>
    public async Task<PosRecipeCreationResponseDto> PushAsync(string uri, IReadOnlyCollection<ColibriRecipeDto> recipes, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PostAsync(new Uri(uri), hubClientService.Serialize(recipes), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PosRecipeCreationResponseDto>(responseMessage, ct);
    }

    /// <summary>
    /// Matches PushAsync except for the response type, so the forwarding behaviour is decided by
    /// the URL the caller passes.
    /// </summary>
    public async Task<PosRecipeCreationAndForwardResponseDto> PushAndForwardAsync(string uri, IReadOnlyCollection<ColibriRecipeDto> recipes, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PostAsync(new Uri(uri), hubClientService.Serialize(recipes), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PosRecipeCreationAndForwardResponseDto>(responseMessage, ct);
    }

    /// <summary>
    /// These recipe-only calls share one request type and differ only in the response DTO expected.
    /// </summary>
    public async Task<PushRecipeOnlyResponseDto> PushRecipeOnlyAsync(string uri, PushRecipeOnlyRequestDto dto, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PutAsync(new Uri(uri), hubClientService.Serialize(dto), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PushRecipeOnlyResponseDto>(responseMessage, ct);
    }

    public async Task<PushAndForwardRecipeOnlyResponseDto> PushAndForwardRecipeOnlyAsync(string uri, PushRecipeOnlyRequestDto dto, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PutAsync(new Uri(uri), hubClientService.Serialize(dto), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PushAndForwardRecipeOnlyResponseDto>(responseMessage, ct);
    }

    /// <summary>
    /// Sends the same PUT as a real push, so whether anything is stored depends on the endpoint the
    /// caller targets.
    /// </summary>
    public async Task<SimulatePushResponseDto> SimulatePushRecipeOnlyAsync(string uri, PushRecipeOnlyRequestDto dto, CancellationToken ct = default)
    {
        var responseMessage = await concernHttpClient.PutAsync(new Uri(uri), hubClientService.Serialize(dto), ct);

        return await httpResponseMessageInterpreter.ReadAsTypeAsync<SimulatePushResponseDto>(responseMessage, ct);
    }

}
