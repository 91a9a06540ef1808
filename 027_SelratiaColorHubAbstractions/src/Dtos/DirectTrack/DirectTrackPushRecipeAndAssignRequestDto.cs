/*
 * Request to push recipes for one product, each item carrying a recipe plus its standard source
 * reference.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class DirectTrackPushRecipeAndAssignRequestDto(
    Guid productId,
    List<FastTrackRecipeAndAssignDirectlyRequestItemDto> items)
{
    public Guid ProductId { get; set; } = productId;
    public List<FastTrackRecipeAndAssignDirectlyRequestItemDto> Items { get; set; } = items;
}
