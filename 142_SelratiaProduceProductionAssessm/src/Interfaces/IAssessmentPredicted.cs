namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents an assessment's predicted data (e.g. sample).
/// </summary>
public interface IAssessmentPredicted
{
    /// <summary>
    /// Represents the predicted color preview.
    /// </summary>
    IAssessmentColorPreview ColorPreview { get; }

    /// <summary>
    /// Represents the predicted measurement.
    /// </summary>
    IAssessmentMeasurement Measurement { get; }

    /// <summary>
    /// The recipe components of the sample.
    /// </summary>
    IAssessmentRecipeComponents RecipeComponents { get; }

    /// <summary>
    /// Provides access to the correction information of the sample.
    /// </summary>
    IAssessmentCorrectionInfo CorrectionInfo { get; }
}
