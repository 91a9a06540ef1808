/*
 * Pairs a pigment config with its computed optical data and diagnostics.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record OpticalDataPigmentResultDto(PigmentConfigDto config, PigmentOpticalDataDto optical_data, PigmentOpticalDataDiagnosticsDto optical_data_diagnostics);
}
