/*
 * Pairs a column header with its string value.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
    public record SampleAssessmentSearchItemDto(string Header, string Value);
}
