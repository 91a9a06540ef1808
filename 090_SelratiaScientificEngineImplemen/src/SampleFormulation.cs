/*
 * Formulation settings as doubles and two 4-byte uint fields, kept in fixed native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct SampleFormulation
{
    public double batch_amount;
    public double dosage;
    public uint by_volume;
    public double max_pigment_load_in_concentrate;
    public uint is_volumetric;
}
