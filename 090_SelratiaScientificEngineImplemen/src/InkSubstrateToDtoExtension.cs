/*
 * Builds an ink substrate DTO from its config and calibration parts, each converted by the ToDto
 * extension for its native type.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateToDtoExtension
	{
		public static InkSubstrateDto ToDto(this ref InkSubstrate blittableValue)
		{
			return new InkSubstrateDto(
				config: blittableValue.config.ToDto(),
				calibration: blittableValue.calibration.ToDto());
		}
	}
