/*
 * Wraps one thickness double; it serves as a Thickness union member.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct ThicknessValue
{
    public double value;
}
