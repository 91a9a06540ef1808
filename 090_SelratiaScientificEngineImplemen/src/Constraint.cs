/*
 * Index span constrained to a target that may be relative or absolute, single or ranged.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Constraint
{
    public CApiSpan<int> indices;
    public ConstraintTargetValue target;
}
