/*
 * Converts a native contrast fit into its DTO, copying the predicted contrast spectrum element by
 * element and converting the predicted contrast through its own ToDto.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ContrastFitToDtoExtension
{
	public static ContrastFitDto ToDto(
		this ref ContrastFit blittableValue
	)
	{
		return new ContrastFitDto(
			predicted_contrast_spectrum: blittableValue.predicted_contrast_spectrum.ToDto(static (ref double x) => x),
			predicted_contrast: blittableValue.predicted_contrast.ToDto()
		);
	}
}
