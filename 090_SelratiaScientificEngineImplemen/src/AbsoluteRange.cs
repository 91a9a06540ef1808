/*
 * Pair of doubles giving the lower and upper bound of a constraint target.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct AbsoluteRange
{
    public double lower_bound;
    public double upper_bound;
}
