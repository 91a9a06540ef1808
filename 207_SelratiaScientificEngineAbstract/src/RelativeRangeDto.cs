/*
 * Carries a relative lower and upper bound as a constraint target, together with a list of
 * excluded item indices.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record RelativeRangeDto(double lower_bound, double upper_bound, int[] excluded_indices) : IConstraintTargetValue
    {
        public double lower_bound { get; init; } = lower_bound;
        public double upper_bound { get; init; } = upper_bound;
        public int[] excluded_indices { get; init; } = excluded_indices;
    }
}
