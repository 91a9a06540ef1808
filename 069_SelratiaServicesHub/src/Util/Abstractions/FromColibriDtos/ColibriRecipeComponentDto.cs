/*
 * Immutable recipe component: the ingredient's source id, its amount and an int sequence, all set
 * once by the constructor. Instances are listed in ColibriRecipeDto.Components.
 */
using System;
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriRecipeComponentDto
  {
    public ColibriRecipeComponentDto(
      Guid ingredientSourceOid,
      double amount,
      int sequence)
    {
      IngredientSourceOid = ingredientSourceOid;
      Amount = amount;
      Sequence = sequence;
    }

    public Guid IngredientSourceOid { get; }
    public double Amount { get; }
    public int Sequence { get; }
  }
}
