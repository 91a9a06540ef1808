/*
 * Contrast target together with its lower and upper bounds.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ConstraintContrast
{
    public double target;
    public double lower_bound;
    public double upper_bound;
}
