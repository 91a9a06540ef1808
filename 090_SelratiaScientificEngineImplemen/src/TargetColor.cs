/*
 * Tagged union: tag names which of the three overlapping color variants in u holds valid data.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct TargetColor
{

    /// <summary>
    /// Values are implicitly 0, 1 and 2 in declaration order, so ColorWithSpectrum is 2. Reordering
    /// members changes the numbers native code sees.
    /// </summary>
    internal enum TargetColorTags : short
    {
        ColorWithColorInconsistency,
        ColorWithMetamerisms,
        ColorWithSpectrum
    }

    public TargetColorTags tag;

    /// <summary>
    /// All members start at offset 0, so the union is as large as its biggest member, and writing
    /// one overwrites the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
internal struct TargetColorUnion
    {
        [FieldOffset(0)]
public ColorWithColorInconsistency ColorWithColorInconsistency;
        [FieldOffset(0)]
public ColorWithMetamerisms ColorWithMetamerisms;
        [FieldOffset(0)]
public ColorWithSpectrum ColorWithSpectrum;
    }

    public TargetColorUnion u;
}
