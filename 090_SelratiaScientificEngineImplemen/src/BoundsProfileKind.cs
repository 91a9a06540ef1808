/*
 * Short-backed enum of bound profiles whose explicit values 0 to 2 fix its encoding.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum BoundsProfileKind : short
{
    Ink = 0,
    TranslucentPaint = 1,
    OpaquePaint = 2,
}
