/*
 * Sample details: an optional recipe, thickness in millimetres, and an optional over-white-only
 * flag.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class PhysicalSampleDto
{
    public IngredientDto[] OptionalSampleRecipe { get; set; }
    public double SampleThicknessInMm { get; set; }
    public bool? OnlyOverWhiteMeasurement { get; set; }
}
