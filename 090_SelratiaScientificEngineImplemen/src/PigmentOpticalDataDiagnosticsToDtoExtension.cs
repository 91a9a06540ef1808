/*
 * Builds a diagnostics DTO by passing the standard-deviation sequences for tau, omega and
 * concentration correction through ToDto with identity selectors, so each value comes through
 * unchanged.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentOpticalDataDiagnosticsToDtoExtension
	{
		public static PigmentOpticalDataDiagnosticsDto ToDto(this ref PigmentOpticalDataDiagnostics blittableValue)
		{
			return new PigmentOpticalDataDiagnosticsDto(
				std_dev_tau: blittableValue.std_dev_tau.ToDto((ref double x) => x),
				std_dev_omega: blittableValue.std_dev_omega.ToDto((ref double x) => x),
				std_dev_concentration_correction: blittableValue.std_dev_concentration_correction.ToDto((ref double x) => x));
		}
	}
