/*
 * One search hit, returned in an array: an id with its properties.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class AssessmentSearchResponseDto
{
    public string Id { get; set; }
    public List<PropertyDto> Properties { get; set; }
}
