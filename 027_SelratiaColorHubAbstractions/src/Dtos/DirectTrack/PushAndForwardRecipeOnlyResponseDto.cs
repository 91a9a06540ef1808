/*
 * Adds forwarded recipes to the recipe-only push result; this constructor takes errors second and
 * forwarded recipes last, unlike the direct-track variant.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class PushAndForwardRecipeOnlyResponseDto(
    IList<PosRecipeDto> createdOrUpdatedRecipes,
    IList<string> errors,
    IList<PosRecipeDto> forwardedRecipes)
    : PushRecipeOnlyResponseDto(createdOrUpdatedRecipes, errors)
{
    public IList<PosRecipeDto> ForwardedRecipes { get; set; } = forwardedRecipes;
}
