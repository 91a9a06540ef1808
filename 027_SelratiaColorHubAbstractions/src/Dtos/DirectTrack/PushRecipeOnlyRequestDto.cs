/*
 * Request that carries only a list of recipes to push.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class PushRecipeOnlyRequestDto(IList<FromColibriRecipeDto> recipes)
{
    public IList<FromColibriRecipeDto> Recipes { get; set; } = recipes;
}
