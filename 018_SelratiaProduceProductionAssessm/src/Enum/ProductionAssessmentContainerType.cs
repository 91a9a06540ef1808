/*
 * Kind of container a job refers to; ClassicalRecipe is 0, the enum default.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum ProductionAssessmentContainerType
{
    ClassicalRecipe = 0,
    ColorQualityJob = 1,
    ClassicalStandard = 2
}
