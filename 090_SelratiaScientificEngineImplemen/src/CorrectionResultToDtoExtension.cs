/*
 * Wraps the native correction result in its DTO by converting its single predicted recipe through
 * that recipe's ToDto extension.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class CorrectionResultToDtoExtension
{
	public static CorrectionResultDto ToDto(
		this ref CorrectionResult blittableValue
	)
	{
		return new CorrectionResultDto(
			predicted_recipe: blittableValue.predicted_recipe.ToDto()
		);
	}
}
