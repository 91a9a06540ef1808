/*
 * Calculation target combining a sample config, tagged color and contrast unions, and a substrate,
 * all inline.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct Target
{
    public SampleConfig sample_config;
    public TargetColor color;
    public TargetContrast contrast;
    public MeasuredOrCalibratedSubstrate substrate;
}
