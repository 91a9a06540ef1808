/*
 * X, Y and Z weight spans, each followed by its white-point double; this interleaved order must
 * stay as declared.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct TristimulusWeightingFactors
{
    public CApiSpan<double> weightsX;
    public double whitePointX;
    public CApiSpan<double> weightsY;
    public double whitePointY;
    public CApiSpan<double> weightsZ;
    public double whitePointZ;
}
