/*
 * Result of a direct-track recipe push: created-or-updated recipes and error messages in get-only
 * properties, though both lists stay mutable.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class DirectTrackPushRecipeAndAssignResponseDto(
    List<PosRecipeDto> createdOrUpdatedRecipes,
    List<string> errors)
{
    public List<PosRecipeDto> CreatedOrUpdatedRecipes { get; } = createdOrUpdatedRecipes;
    public List<string> Errors { get; } = errors;


}
