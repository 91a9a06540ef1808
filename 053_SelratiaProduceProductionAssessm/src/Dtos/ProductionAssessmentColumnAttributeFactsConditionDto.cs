/*
 * Positional record pairing a display name with a physical flag, compared by value.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record ProductionAssessmentColumnAttributeFactsConditionDto(
    string DisplayName,
    bool IsPhysical
);
