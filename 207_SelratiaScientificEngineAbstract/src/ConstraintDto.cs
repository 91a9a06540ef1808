/*
 * Pairs item indices with any constraint target value, such as a range or a single value.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record ConstraintDto(int[] indices, IConstraintTargetValue target)
    {
        public int[] indices { get; init; } = indices;
        public IConstraintTargetValue target { get; init; } = target;
    }
}
