/*
 * Fast-track push result holding created-or-updated shades, created-or-updated recipes and error
 * strings in get-only properties that only the constructor sets.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FastTrack;

public class FastTrackPushRecipeAndShadeResponseDto(
    List<PosShadeDto> createdOrUpdatedShades,
    List<PosRecipeDto> createdOrUpdatedRecipes,
    List<string> errors)
{
    public List<PosShadeDto> CreatedOrUpdatedShades { get; } = createdOrUpdatedShades;
    public List<PosRecipeDto> CreatedOrUpdatedRecipes { get; } = createdOrUpdatedRecipes;
    public List<string> Errors { get; } = errors;
}
