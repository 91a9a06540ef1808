/*
 * Result of a recipe-only push: created-or-updated recipes and error strings, both replaceable
 * through setters.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class PushRecipeOnlyResponseDto(IList<PosRecipeDto> createdOrUpdatedRecipes, IList<string> errors)
{
    public IList<PosRecipeDto> CreatedOrUpdatedRecipes { get; set; } = createdOrUpdatedRecipes;
    public IList<string> Errors { get; set; } = errors;
}
