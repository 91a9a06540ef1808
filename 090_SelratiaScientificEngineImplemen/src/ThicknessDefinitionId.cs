/*
 * Wraps one pointer-sized id; it serves as a Thickness union member.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct ThicknessDefinitionId
{
    public nuint id;
}
