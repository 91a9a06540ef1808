/*
 * Converts a native optical-data calculation result into its DTO, keeping successes and failures
 * apart: calculated and failed components, and calculated and failed calibration samples.
 */
using System.Linq;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpticalDataCalculationResultToDtoExtension
	{
		public static OpticalDataCalculationResultDto ToDto(this ref OpticalDataCalculationResult blittableValue)
		{
			// Each of the four native sequences is converted element by element with its type's
			// ToDto and materialised into a list, so later reads do not re-run the conversion.
			return new OpticalDataCalculationResultDto(
				calculated_components: blittableValue.calculated_components.ToDto((ref OpticalDataPigmentResult x) => x.ToDto()).ToList(),
				failed_components: blittableValue.failed_components.ToDto((ref OpticalDataPigmentError x) => x.ToDto()).ToList(),
				calculated_calibration_samples: blittableValue.calculated_calibration_samples.ToDto((ref CalibrationSampleFit x) => x.ToDto()).ToList(),
				failed_calibration_samples: blittableValue.failed_calibration_samples.ToDto((ref CalibrationSamplePredictionError x) => x.ToDto()).ToList());
		}
	}
