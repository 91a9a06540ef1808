/*
 * Body of the search endpoint, holding the free text to match.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class AssessmentSearchRequestDto
{
    public string SearchText { get; set; }
}
