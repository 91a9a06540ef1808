/*
 * Output of the ink optical data calculation: components, substrates, thickness definitions and
 * per-sample fits.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkOpticalDataCalculationResult
{
    public CApiSpan<BasicPigment> components;
    public CApiSpan<InkSubstrate> substrates;
    public CApiSpan<ThicknessDefinition> thickness_definitions;
    public CApiSpan<InkCalibrationSampleFit> calibration_samples;
}
