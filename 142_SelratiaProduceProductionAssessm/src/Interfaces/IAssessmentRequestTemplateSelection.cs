namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents the template selection for a production assessment request.
/// </summary>
public interface IAssessmentRequestTemplateSelection
{
    /// <summary>
    /// The color quality template GUID that describes which templates shall be applied.
    /// </summary>
    Guid ProductTemplateOid { get; }

    /// <summary>
    /// The ID of the color match template the assessment shall be saved with.
    /// </summary>
    string ColorMatchTemplateBusinessId { get; }

    /// <summary>
    /// The ID of the color quality template the assessment shall be saved with.
    /// </summary>
    string ColorQualityTemplateId { get; }
}
