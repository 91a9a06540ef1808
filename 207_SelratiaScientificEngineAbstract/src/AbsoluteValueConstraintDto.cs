/*
 * Ties a set of item indices to one absolute target value and a constraint domain.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record AbsoluteValueConstraintDto(int[] indices, AbsoluteValueDto absolute_value,ConstraintDomain constraintDomain)
    {
        public int[] indices { get; init; } = indices;
        public AbsoluteValueDto absolute_value { get; init; } = absolute_value;
        public ConstraintDomain constraintDomain { get; init; } = constraintDomain;
    }
}
