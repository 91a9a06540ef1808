/*
 * Groups the parts of a physical sample: its properties, measurement, recipe components and colour
 * preview. The constructor stores each reference as given, without null checks, and none can be
 * reassigned, so any change means building a new instance.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentPhysical : IAssessmentPhysical
{
    public AssessmentPhysical(IAssessmentPhysicalProperties properties,
        IAssessmentMeasurement measurement,
        IAssessmentRecipeComponents recipeComponents,
        IAssessmentColorPreview colorPreview)
    {
        Properties = properties;
        Measurement = measurement;
        RecipeComponents = recipeComponents;
        ColorPreview = colorPreview;
    }

    public IAssessmentColorPreview ColorPreview { get; }
    public IAssessmentPhysicalProperties Properties { get; }
    public IAssessmentMeasurement Measurement { get; }
    public IAssessmentRecipeComponents RecipeComponents { get; }
}
