using System.Collections.Generic;
using System.Linq;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Biz.Recipe;

public static class RecipeDtoExtensions
{
	/// <summary>
	/// Counts the recipe's pigments that scatter in the volume of the layer, that is every pigment
	/// except the effect pigments (metallic and pearl flakes). An index that does not point into
	/// the pigment list (-1 for an ingredient missing there) is not counted.
	/// </summary>
	public static int GetAllVolumeScatteringPigments(this RecipeDto recipe, List<ColibriBasicPigmentDto> pigments)
	{
		return recipe.pig
			.Take(recipe.number_of_pigments)
			.Where(index => index >= 0 && index < pigments.Count)
			.Select(index => pigments[index].Config.component_type)
			.Count(componentType => componentType != ComponentType.METALLIC && componentType != ComponentType.PEARL);
	}
}
