/*
 * Assessment kinds; Colorimetric is 0, so an unset AssessmentType reads as Colorimetric.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum ProductionAssessmentType
{
    Colorimetric = 0,
    Visual = 1,
    StandardCreation = 2,
    ColorimetricWithoutRecipe = 3
}
