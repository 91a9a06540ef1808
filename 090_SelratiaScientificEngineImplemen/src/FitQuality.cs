/*
 * Pairs a span of ints with a span of doubles.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct FitQuality
{
    public CApiSpan<int> rc;
    public CApiSpan<double> sd;
}
