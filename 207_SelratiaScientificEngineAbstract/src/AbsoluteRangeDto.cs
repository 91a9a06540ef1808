/*
 * Carries a fixed lower and upper bound as one kind of constraint target value.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record AbsoluteRangeDto(double lower_bound, double upper_bound) : IConstraintTargetValue
    {
        public double lower_bound { get; init; } = lower_bound;
        public double upper_bound { get; init; } = upper_bound;
    }
}
