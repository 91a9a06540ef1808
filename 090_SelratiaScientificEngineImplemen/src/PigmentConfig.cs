/*
 * Pigment configuration mirrored field by field for native interop. The model field is a 2-byte
 * enum, and the two uint fields keep a fixed 4-byte width.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PigmentConfig
{
    public nuint guid;
    public nuint name;
    public PredictionModel model;
    public int format;
    public ComponentType component_type;
    public double calibration_titer;
    public uint use_concentration_correction;
    public uint opaque_and_binder;
    public CApiSpan<double> refractive_index;
}
