/*
 * Tagged union for a substrate that is either calibrated ink substrates, an opaque model substrate
 * or a measured substrate; tag selects the valid member of u.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct MeasuredOrCalibratedSubstrate
{
    public MeasuredOrCalibratedSubstrateTags tag;
    public MeasuredOrCalibratedSubstrateUnion u;

    internal enum MeasuredOrCalibratedSubstrateTags : short
    {
        CalibratedInkSubstrates = 0,
        OpaqueModelSubstrate = 1,
        MeasuredSubstrate = 2,
    }

    /// <summary>
    /// Members overlap at offset 0, so only the member named by tag holds meaningful data, and the
    /// union takes the size of its largest member.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct MeasuredOrCalibratedSubstrateUnion
    {
        [FieldOffset(0)]
        public CalibratedInkSubstrates CalibratedInkSubstrates;
        [FieldOffset(0)]
        public OpaqueModelSubstrate OpaqueModelSubstrate;
        [FieldOffset(0)]
        public MeasuredSubstrate MeasuredSubstrate;
    }
}
