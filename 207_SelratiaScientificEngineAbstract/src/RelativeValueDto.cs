/*
 * Carries one relative value as a constraint target, with a list of excluded item indices.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record RelativeValueDto(double value, int[] excluded_indices) : IConstraintTargetValue
    {
        public double value { get; init; } = value;
        public int[] excluded_indices { get; init; } = excluded_indices;
    }
}
