/*
 * An ingredient SKU with its amount; the SKU defaults to empty.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class IngredientDto
{
    public string Sku { get; set; } = "";
    public double Amount { get; set; }
}
