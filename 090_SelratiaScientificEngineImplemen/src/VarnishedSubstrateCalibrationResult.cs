/*
 * Substrate and prediction spans, delivered through
 * RegisterVarnishedSubstrateCalibrationResultDtoCallback.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct VarnishedSubstrateCalibrationResult
{
    public CApiSpan<InkSubstrate> substrates;
    public CApiSpan<InkSubstratePredictionResult> predictions;
}
