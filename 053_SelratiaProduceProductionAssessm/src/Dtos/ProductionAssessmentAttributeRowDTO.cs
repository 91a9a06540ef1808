/*
 * Mutable row holding a label and its attribute values; AttributeValues stays null until assigned.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class ProductionAssessmentAttributeRowDTO
{
    public string Label { get; set; }
    public List<ProductionAssessmentAttributeValueDto> AttributeValues { get; set; }
}
