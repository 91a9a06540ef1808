namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents an physical sample of an assessment request.
/// </summary>
public interface IAssessmentRequestPhysicalSample
{
    /// <summary>
    /// Optional colored physical sample.
    /// </summary>
    IAssessmentRecipeComponent[] OptionalSampleRecipe { get; }

    /// <summary>
    /// Required thickness of the physical sample.
    /// </summary>
    double SampleThicknessInMm { get; }

    /// <summary>
    /// Indicates whether only measurements over a white background are allowed.
    /// </summary>
    bool OnlyOverWhiteMeasurement { get; }
}
