namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a color preview of the assessment.
/// </summary>
public interface IAssessmentColorPreview
{
    /// <summary>
    /// The color preview in Selratia format (e.g. #FFFFFF).
    /// </summary>
    string SelratiaColorPreview { get; }

    /// <summary>
    /// The red color value of the preview (between 0 and 255).
    /// </summary>
    int R { get; }

    /// <summary>
    /// The green color value of the preview (between 0 and 255).
    /// </summary>
    int G { get; }

    /// <summary>
    /// The blue color value of the preview (between 0 and 255).
    /// </summary>
    int B { get; }
}
