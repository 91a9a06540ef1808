/*
 * Carries a single fixed number as a constraint target value.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record AbsoluteValueDto(double value) : IConstraintTargetValue
    {
        public double value { get; init; } = value;
    }
}
