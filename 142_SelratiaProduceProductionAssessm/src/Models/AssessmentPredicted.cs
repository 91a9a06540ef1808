/*
 * Groups a predicted result: its measurement, recipe components, colour preview and correction
 * info. It mirrors AssessmentPhysical but carries correction info in place of physical properties.
 * All four values are stored unchecked and are read-only.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentPredicted : IAssessmentPredicted
{
    public AssessmentPredicted(IAssessmentMeasurement measurement,
        IAssessmentRecipeComponents recipeComponents,
        IAssessmentColorPreview colorPreview,
        IAssessmentCorrectionInfo correctionInfo
    )
    {
        Measurement = measurement;
        RecipeComponents = recipeComponents;
        ColorPreview = colorPreview;
        CorrectionInfo = correctionInfo;
    }
    
    public IAssessmentColorPreview ColorPreview { get; }
    public IAssessmentMeasurement Measurement { get; }
    public IAssessmentRecipeComponents RecipeComponents { get; }
    public IAssessmentCorrectionInfo CorrectionInfo { get; }
}
