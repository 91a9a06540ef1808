/*
 * Immutable record of nullable L, a, b, C, h values plus an illuminant/observer display name.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
	public record AssessmentColorCoordLabChDTO(double? L, double? a, double? b, double? C, double? h, string IlluminantObserverDisplayName);
}
