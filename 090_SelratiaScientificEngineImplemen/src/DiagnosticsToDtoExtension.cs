/*
 * Converts a native diagnostics record into its DTO: the four scalar fields are copied as they
 * are, while the prediction result and the fit quality go through their own ToDto conversions.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class DiagnosticsToDtoExtension
{
	public static DiagnosticsDto ToDto(
		this ref Diagnostics blittableValue
	)
	{
		return new DiagnosticsDto(
			tot_approx: blittableValue.tot_approx,
			tot_exact: blittableValue.tot_exact,
			iterations: blittableValue.iterations,
			return_code: blittableValue.return_code,
			calibration_sample_prediction_result: blittableValue.calibration_sample_prediction_result.ToDto(),
			fit_quality: blittableValue.fit_quality.ToDto()
		);
	}
}
