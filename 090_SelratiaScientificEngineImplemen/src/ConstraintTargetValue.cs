/*
 * Tagged union for a constraint target: tag names which of the four overlapping payloads in u is
 * valid, so read tag before u.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ConstraintTargetValue
{
    public ConstraintTargetValueTags tag;
    public ConstraintTargetValueUnion u;

    internal enum ConstraintTargetValueTags : short
    {
        RelativeValue = 0,
        RelativeRange = 1,
        AbsoluteValue = 2,
        AbsoluteRange = 3,
    }

    /// <summary>
    /// All members start at offset 0 and share storage, so writing one overwrites the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct ConstraintTargetValueUnion
    {
        [FieldOffset(0)]
        public RelativeValue RelativeValue;
        [FieldOffset(0)]
        public RelativeRange RelativeRange;
        [FieldOffset(0)]
        public AbsoluteValue AbsoluteValue;
        [FieldOffset(0)]
        public AbsoluteRange AbsoluteRange;
    }
}
