namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a value to record for a production assessment.
/// </summary>
public interface IAssessmentValue
{
    /// <summary>
    /// Gets the value content as string.
    /// </summary>
    string? ValueAsString { get; }

    /// <summary>
    /// Gets the value content as object.
    /// </summary>
    object? ValueAsObject { get; }

    /// <summary>
    /// Gets the value content as double, if available, otherwise null.
    /// </summary>
    double? ValueAsDoubleIfAvailable { get; }
}
