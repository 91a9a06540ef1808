/*
 * Links an ingredient source id and a binder source id to a PercentageOfPrefilled value for one
 * can component.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriCanComponentDto(Guid ingredientSourceId, Guid binderSourceId, double percentageOfPrefilled)
{
    public Guid IngredientSourceId { get; set; } = ingredientSourceId;
    public Guid BinderSourceId { get; set; } = binderSourceId;
    public double PercentageOfPrefilled { get; set; } = percentageOfPrefilled;
}
