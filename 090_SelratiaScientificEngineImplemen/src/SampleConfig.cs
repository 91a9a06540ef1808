/*
 * Sample settings in native order; has_optical_contact is a uint, giving it a fixed 4-byte width.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct SampleConfig
{
    public double topcoat_thickness;
    public double target_titer;
    public uint has_optical_contact;
    public double thickness;
}
