/*
 * Converts a native combinatorics result into its DTO by mapping each predicted recipe and each
 * failed combination in the two native spans through its ToDto and collecting the results into
 * lists.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class CombinatoricsResultToDtoExtension
{
	public static CombinatoricsResultDto ToDto(
		this ref CombinatoricsResult blittableValue
	)
	{
		return new CombinatoricsResultDto(
			predicted_recipes: blittableValue.predicted_recipes.ToDto(static (ref PredictedRecipe x) => x.ToDto()).ToList(),
			failed_combinations: blittableValue.failed_combinations.ToDto(static (ref FailedCombination x) => x.ToDto()).ToList()
		);
	}
}
