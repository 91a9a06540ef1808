/*
 * Three doubles for concentration, binder concentration and density, laid out back to back for
 * native interop.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PigmentFormulationParameter
{
    public double concentration;
    public double binder_concentration;
    public double density;
}
