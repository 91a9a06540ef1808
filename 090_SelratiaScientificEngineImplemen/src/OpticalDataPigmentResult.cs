/*
 * A computed pigment: its config, its optical data and diagnostics about that optical data.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpticalDataPigmentResult
{
    public PigmentConfig config;
    public PigmentOpticalData optical_data;
    public PigmentOpticalDataDiagnostics optical_data_diagnostics;
}
