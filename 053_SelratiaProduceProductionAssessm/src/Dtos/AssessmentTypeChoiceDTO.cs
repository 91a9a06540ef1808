/*
 * Immutable record of one assessment type option: integer value, description and selected flag.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
	public record AssessmentTypeChoiceDTO(int Value, string Description, bool Selected);
}
