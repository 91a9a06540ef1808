/*
 * Mutable holder for one can component: the ingredient and binder source ids and the percentage of
 * the prefilled amount, all assigned by the constructor.
 */
using System;

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriCanComponentDto
  {
    public Guid IngredientSourceId { get; set; }
    public Guid BinderSourceId { get; set; }
    public double PercentageOfPrefilled { get; set; }
    public ColibriCanComponentDto(Guid ingredientSourceId, Guid binderSourceId, double percentageOfPrefilled)
    {
      IngredientSourceId = ingredientSourceId;
      BinderSourceId = binderSourceId;
      PercentageOfPrefilled = percentageOfPrefilled;
    }
  }
}
