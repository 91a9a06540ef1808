/*
 * Wraps a single double so it can serve as one member of the constraint-target union.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct AbsoluteValue
{
    public double value;
}
