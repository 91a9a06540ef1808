/*
 * Wraps the native predicted spectrum in a prediction-result DTO by passing it through ToDto with
 * an identity selector; unlike the list-valued members elsewhere, the result is not turned into a
 * list.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstratePredictionResultToDtoExtension
	{
		public static InkSubstratePredictionResultDto ToDto(this ref InkSubstratePredictionResult blittableValue)
		{
			return new InkSubstratePredictionResultDto(
				predicted_spectrum: blittableValue.predicted_spectrum.ToDto((ref double x) => x));
		}
	}
