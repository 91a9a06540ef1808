/*
 * Fast-track response that adds forwarded shades and forwarded recipes. The constructor passes the
 * created-or-updated shade and recipe lists and the errors on to the base class.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FastTrack;

public class FastTrackPushPushAndForwardRecipeAndShadeResponseDto(
    List<PosShadeDto> createdOrUpdatedShades,
    List<PosRecipeDto> createdOrUpdatedRecipes,
    List<PosShadeDto> forwardedShades,
    List<PosRecipeDto> forwardedRecipes,
    List<string> errors)
    : FastTrackPushRecipeAndShadeResponseDto(createdOrUpdatedShades, createdOrUpdatedRecipes, errors)
{
    public List<PosShadeDto> ForwardedShades { get; } = forwardedShades;
    public List<PosRecipeDto> ForwardedRecipes { get; } = forwardedRecipes;
}
