/*
 * One measurement: an InkSubstrateConfig inline plus a remission span.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct VarnishedSubstrateMeasurement
{
    public InkSubstrateConfig config;
    public CApiSpan<double> remission;
}
