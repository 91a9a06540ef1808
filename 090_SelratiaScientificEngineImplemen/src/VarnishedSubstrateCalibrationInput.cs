/*
 * Calibration input: a Geometry and a span of VarnishedSubstrateMeasurement records, in native
 * order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct VarnishedSubstrateCalibrationInput
{
    public Geometry geometry;
    public CApiSpan<VarnishedSubstrateMeasurement> measurements;
}
