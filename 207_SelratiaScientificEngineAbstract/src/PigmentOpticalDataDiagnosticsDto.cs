/*
 * Groups three standard-deviation arrays named for the tau, omega and concentration-correction
 * optical data.
 */
namespace Selratia.ScientificEngine.Abstractions
{
	public record PigmentOpticalDataDiagnosticsDto( double[] std_dev_tau, double[] std_dev_omega, double[] std_dev_concentration_correction ) ;
}
