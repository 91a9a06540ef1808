/*
 * Adds forwarded recipes to the direct-track push response; the created-or-updated recipes and the
 * errors go to the base class.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class DirectTrackPushAndForwardRecipeAndAssignResponseDto(
    List<PosRecipeDto> createdOrUpdatedRecipes,
    List<PosRecipeDto> forwardedRecipes,
    List<string> errors)
    : DirectTrackPushRecipeAndAssignResponseDto(createdOrUpdatedRecipes, errors)
{
    public List<PosRecipeDto> ForwardedRecipes { get; } = forwardedRecipes;
}
