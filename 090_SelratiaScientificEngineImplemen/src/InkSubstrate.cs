/*
 * Substrate configuration paired with its calibration data.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkSubstrate
{
    public InkSubstrateConfig config;
    public InkSubstrateCalibration calibration;
}
