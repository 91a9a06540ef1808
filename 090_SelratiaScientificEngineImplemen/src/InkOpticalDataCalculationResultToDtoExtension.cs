/*
 * Assembles an ink optical-data result DTO from four native sequences (components, substrates,
 * thickness definitions and calibration samples), converting each element with its own ToDto and
 * materialising every sequence into a list.
 */
using System.Linq;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkOpticalDataCalculationResultToDtoExtension
	{
		public static InkOpticalDataCalculationResultDto ToDto(this ref InkOpticalDataCalculationResult blittableValue)
		{
			// The calibration-sample elements go through the InkCalibrationSampleFit conversion,
			// which parses their ids as Guids.
			return new InkOpticalDataCalculationResultDto(
				components: blittableValue.components.ToDto((ref BasicPigment x) => x.ToDto()).ToList(),
				substrates: blittableValue.substrates.ToDto((ref InkSubstrate x) => x.ToDto()).ToList(),
				thickness_definitions: blittableValue.thickness_definitions.ToDto((ref ThicknessDefinition x) => x.ToDto()).ToList(),
				calibration_samples: blittableValue.calibration_samples.ToDto((ref InkCalibrationSampleFit x) => x.ToDto()).ToList());
		}
	}
