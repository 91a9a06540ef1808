/*
 * Holds a lower and upper bound, each nullable, so either may be absent.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record ProductionAssessmentToleranceLimitDTO(
    double? Lower,
    double? Upper
);
