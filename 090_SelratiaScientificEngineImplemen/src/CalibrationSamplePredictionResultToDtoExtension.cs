/*
 * Turns a native prediction result into its DTO by converting both native spans, successful fits
 * and failures, into managed lists, with each element going through its own ToDto.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class CalibrationSamplePredictionResultToDtoExtension
{
	public static CalibrationSamplePredictionResultDto ToDto(
		this ref CalibrationSamplePredictionResult blittableValue
	)
	{
		return new CalibrationSamplePredictionResultDto(
			calculated_calibration_samples: blittableValue.calculated_calibration_samples.ToDto(static (ref CalibrationSampleFit x) => x.ToDto()).ToList(),
			failed_calibration_samples: blittableValue.failed_calibration_samples.ToDto(static (ref CalibrationSamplePredictionError x) => x.ToDto()).ToList()
		);
	}
}
