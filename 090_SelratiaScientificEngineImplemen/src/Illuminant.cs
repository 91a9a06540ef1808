/*
 * Tagged union that gives an illuminant either by name or by tristimulus weighting factors; tag
 * tells which member of u is populated.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Illuminant
{
    public IlluminantTags tag;
    public IlluminantUnion u;

    internal enum IlluminantTags : short
    {
        IlluminantName = 0,
        TristimulusWeightingFactors = 1,
    }

    /// <summary>
    /// Both members share offset 0, so only the one named by tag holds meaningful data.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct IlluminantUnion
    {
        [FieldOffset(0)]
        public IlluminantName IlluminantName;
        [FieldOffset(0)]
        public TristimulusWeightingFactors TristimulusWeightingFactors;
    }
}
