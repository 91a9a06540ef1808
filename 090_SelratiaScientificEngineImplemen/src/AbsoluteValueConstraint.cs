/*
 * Ties a span of int indices to one absolute value and to a ConstraintDomain that chooses
 * Ingredients or Components.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct AbsoluteValueConstraint
{
    public CApiSpan<int> indices;
    public AbsoluteValue absolute_value;
    public ConstraintDomain constraintDomain;
}
