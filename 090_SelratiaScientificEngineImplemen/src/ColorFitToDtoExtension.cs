/*
 * Converts a native color fit into its DTO: the predicted spectrum is copied as doubles, while the
 * predicted color coordinate and the target delta go through their own ToDto conversions.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ColorFitToDtoExtension
{
	public static ColorFitDto ToDto(
		this ref ColorFit blittableValue
	)
	{
		return new ColorFitDto(
			predicted_color_spectrum: blittableValue.predicted_color_spectrum.ToDto(static (ref double x) => x),
			predicted_color_coordinate: blittableValue.predicted_color_coordinate.ToDto(),
			target_predicted_color_delta: blittableValue.target_predicted_color_delta.ToDto()
		);
	}
}
