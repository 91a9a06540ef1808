/*
 * Tagged union choosing one of four correction modes; tag says which payload in u is meaningful,
 * so set it together with the member you write.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CorrectionMode
{
    public CorrectionModeTags tag;
    public CorrectionModeUnion u;

    internal enum CorrectionModeTags : short
    {
        AdditionWithTargetAmount = 0,
        MinimalAddition = 1,
        FromScratch = 2,
        Prediction = 3,
    }

    /// <summary>
    /// Members overlap at offset 0, so the modes reuse the same bytes and the union is as large as
    /// its largest member.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct CorrectionModeUnion
    {
        [FieldOffset(0)]
        public AdditionWithTargetAmount AdditionWithTargetAmount;
        [FieldOffset(0)]
        public MinimalAddition MinimalAddition;
        [FieldOffset(0)]
        public FromScratch FromScratch;
        [FieldOffset(0)]
        public Prediction Prediction;
    }
}
