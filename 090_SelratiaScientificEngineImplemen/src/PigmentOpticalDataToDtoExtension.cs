/*
 * Converts native pigment optical data into its DTO by passing its six numeric sequences (tau,
 * omega, concentration correction, lambda, g_f and g_b) through ToDto with identity selectors, so
 * each value comes through unchanged.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentOpticalDataToDtoExtension
	{
		public static PigmentOpticalDataDto ToDto(this ref PigmentOpticalData blittableValue)
		{
			return new PigmentOpticalDataDto(
				tau: blittableValue.tau.ToDto((ref double x) => x),
				omega: blittableValue.omega.ToDto((ref double x) => x),
				concentration_correction: blittableValue.concentration_correction.ToDto((ref double x) => x),
				lambda: blittableValue.lambda.ToDto((ref double x) => x),
				g_f: blittableValue.g_f.ToDto((ref double x) => x),
				g_b: blittableValue.g_b.ToDto((ref double x) => x));
		}
	}
