/*
 * Input for paint optical data calculation: config, calibration samples, component configs,
 * measured substrates and light.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpticalDataCalculationInput
{
    public OpticalDataCalculationConfig config;
    public CApiSpan<CalibrationSample> calibration_samples;
    public CApiSpan<PigmentConfig> components;
    public CApiSpan<MeasuredSubstrate> substrates;
    public Light light;
}
