/*
 * Tagged union of AnyContrast and ConstraintContrast; read only the union member named by tag.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct TargetContrast
{

    /// <summary>
    /// Implicit 2-byte values: AnyContrast is 0 and ConstraintContrast is 1.
    /// </summary>
    internal enum TargetContrastTags : short
    {
        AnyContrast,
        ConstraintContrast
    }

    public TargetContrastTags tag;

    [StructLayout(LayoutKind.Explicit)]
internal struct TargetContrastUnion
    {
        [FieldOffset(0)]
public AnyContrast AnyContrast;
        [FieldOffset(0)]
public ConstraintContrast ConstraintContrast;
    }

    public TargetContrastUnion u;
}
