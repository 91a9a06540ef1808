using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.ColorHub.Abstractions.Dtos.FastTrack;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;


namespace Selratia.Services.Concerns.DaltelixHub
{
    /// <summary>
    /// Represents a service for pushing and/or forwarding recipes to a target system.
    /// </summary>
    public interface IHubPushAndForwardService
    {
        /// <summary>
        /// Direct-track push that also assigns the recipe; the target system comes from the uri
        /// argument, not from configuration.
        /// </summary>
        Task<DirectTrackPushAndForwardRecipeAndAssignResponseDto> SendAsync(
            string uri,
            DirectTrackPushRecipeAndAssignRequestDto dto,
            CancellationToken ct = default);

        /// <summary>
        /// Overload chosen by request type; this fast-track variant pushes a recipe together with a
        /// shade and returns the matching response.
        /// </summary>
        Task<FastTrackPushPushAndForwardRecipeAndShadeResponseDto> SendAsync(
                   string uri,
                   FastTrackRecipeAndShadeRequestDto request,
                   CancellationToken ct = default);

        /// <summary>
        /// Sends a collection of Colibri recipes to the specified URI and returns a response indicating the number of
        /// recipes saved or an error.
        /// </summary>
        /// <remarks>Pushes recipes without forwarding and ensures that the order of recipes in the response
        /// matches the order of recipes in the provided collection. The method assigns each recipe a new unique ID before
        /// sending. Use this method to create new Pos recipes on a remote service.</remarks>
        /// <param name="uri">The target endpoint URI to which the recipes will be pushed. Cannot be null or empty.</param>
        /// <param name="recipes">The collection of ColibriRecipeDto objects to be saved. Cannot be null or empty.</param>
        /// <param name="ct">An optional cancellation token to cancel the operation.</param>
        /// <returns>A PosRecipeCreationResponseDto containing the number of successfully saved recipes and, if an error occurs, an
        /// error message.</returns>
        Task<PosRecipeCreationResponseDto> PushAsync(
        string uri,
        IReadOnlyCollection<ColibriRecipeDto> recipes,
        CancellationToken ct = default);

        /// <summary>
        /// Pushes and forwards a collection of Colibri recipes to the specified URI asynchronously.
        /// </summary>
        /// <remarks>The order of recipes in the response collection matches the order of recipes in the
        /// input. The operation is performed asynchronously and may be cancelled using the provided cancellation
        /// token.</remarks>
        /// <param name="uri">The target URI to which the recipes will be pushed. Cannot be null or empty.</param>
        /// <param name="recipes">The collection of ColibriRecipeDto objects to be saved and forwarded. Cannot be null or empty.</param>
        /// <param name="ct">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>A PosRecipeCreationAndForwardResponseDto containing the number of recipes forwarded and an optional error
        /// message if the operation fails.</returns>
        Task<PosRecipeCreationAndForwardResponseDto> PushAndForwardAsync(
           string uri,
           IReadOnlyCollection<ColibriRecipeDto> recipes,
           CancellationToken ct = default);

        /// <summary>
        /// Recipe-only (no assignment) – direct track (no token)
        /// </summary>
        Task<PushRecipeOnlyResponseDto> PushRecipeOnlyAsync(
            string uri,
            PushRecipeOnlyRequestDto dto,
            CancellationToken ct = default);

        /// <summary>
        /// Recipe-only push + forward (no assignment) – direct track (no token)
        /// </summary>
        Task<PushAndForwardRecipeOnlyResponseDto> PushAndForwardRecipeOnlyAsync(
            string uri,
            PushRecipeOnlyRequestDto dto,
            CancellationToken ct = default);

        /// <summary>
        /// Recipe-only simulation – direct track (no token).
        /// </summary>
        Task<SimulatePushResponseDto> SimulatePushRecipeOnlyAsync(
            string uri,
            PushRecipeOnlyRequestDto dto,
            CancellationToken ct = default);
    }
}
