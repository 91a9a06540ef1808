/*
 * Builds a fit-quality DTO by passing the rc and sd sequences through ToDto with identity
 * selectors, so each value comes through unchanged.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class FitQualityToDtoExtension
	{
		public static FitQualityDto ToDto(this ref FitQuality blittableValue)
		{
			return new FitQualityDto(
				rc: blittableValue.rc.ToDto((ref int x) => x),
				sd: blittableValue.sd.ToDto((ref double x) => x));
		}
	}
