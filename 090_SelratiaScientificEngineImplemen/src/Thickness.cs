/*
 * Tagged union holding a thickness as a definition id, a value, or OpaqueThickness, with tag
 * picking the valid member.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct Thickness
{

    /// <summary>
    /// Implicit tags 0, 1, 2 in declaration order; for example, ThicknessValue is 1.
    /// </summary>
    internal enum ThicknessTags : short
    {
        ThicknessDefinitionId,
        ThicknessValue,
        OpaqueThickness
    }

    public ThicknessTags tag;

    /// <summary>
    /// Members overlap at offset 0; reading one that tag does not name reinterprets another
    /// member's bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
internal struct ThicknessUnion
    {
        [FieldOffset(0)]
public ThicknessDefinitionId ThicknessDefinitionId;
        [FieldOffset(0)]
public ThicknessValue ThicknessValue;
        [FieldOffset(0)]
public OpaqueThickness OpaqueThickness;
    }

    public ThicknessUnion u;
}
