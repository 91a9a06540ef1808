/*
 * One request item made of a recipe plus its standard source, where StandardSourceId may be null
 * while the source name is typed non-nullable.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class FastTrackRecipeAndAssignDirectlyRequestItemDto(Guid? standardSourceId, string standardSourceName, FromColibriRecipeDto recipe)
{
    public Guid? StandardSourceId { get; set; } = standardSourceId;
    public string StandardSourceName { get; set; } = standardSourceName;
    public FromColibriRecipeDto Recipe { get; set; } = recipe;
}
