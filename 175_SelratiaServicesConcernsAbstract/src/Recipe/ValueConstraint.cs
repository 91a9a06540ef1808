namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

/// <summary>
/// Represents a constraint for a value, which can include lower bound, upper bound, and specific value constraints.
/// </summary>
public record ValueConstraint
{
    /// <summary>
    /// Each bound is optional; null leaves that side of the range open.
    /// </summary>
    public double? LowerBound { get; init; }
    public double? UpperBound { get; init; }
    public double? Value { get; init; }
}
