/*
 * Builds a pigment result DTO from its config, optical data and optical-data diagnostics, each
 * converted by the ToDto extension for its native type.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpticalDataPigmentResultToDtoExtension
	{
		public static OpticalDataPigmentResultDto ToDto(this ref OpticalDataPigmentResult blittableValue)
		{
			return new OpticalDataPigmentResultDto(
				config: blittableValue.config.ToDto(),
				optical_data: blittableValue.optical_data.ToDto(),
				optical_data_diagnostics: blittableValue.optical_data_diagnostics.ToDto());
		}
	}
