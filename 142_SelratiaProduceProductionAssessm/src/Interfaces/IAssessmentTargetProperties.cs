namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

using System.Collections.Generic;

/// <summary>
/// Represents the target properties defining the target an substrate should have.
/// </summary>
public interface IAssessmentTargetProperties
{
    /// <summary>
    /// Gets the target's layer thickness in millimeters.
    /// </summary>
    double? ThicknessInMm { get; }

    /// <summary>
    /// Gets the target's opacity ratio.
    /// </summary>
    double? TargetContrast { get; }

    /// <summary>
    /// Gets the target id.
    /// </summary>
    string? TargetId { get; }

    /// <summary>
    /// Gets the set of custom properties recorded for this target.
    /// </summary>
    IReadOnlyCollection<IAssessmentCustomProperty> CustomProperties { get; }
}
