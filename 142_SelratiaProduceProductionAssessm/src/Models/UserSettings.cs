namespace Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Represents the user settings of <b>ProductionAssessment</b>.
/// </summary>
public class UserSettings
{
    /// <summary>
    /// Gets or sets the language code.
    /// </summary>
    public string LanguageCode { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets if the edit sample is allowed.
    /// </summary>
    public bool EditSampleAllowed { get; set; }

    /// <summary>
    /// Gets or sets if the visual assessment is allowed.
    /// </summary>
    public bool VisualAssessmentAllowed { get; set; }

    /// <summary>
    /// Gets or sets the assessment settings.
    /// </summary>
    public AssessmentSettings? AssessmentSettings { get; set; }
}
