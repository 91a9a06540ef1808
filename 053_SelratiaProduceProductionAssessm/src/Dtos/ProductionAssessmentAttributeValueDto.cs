/*
 * Immutable attribute value typed as object, with a colour string and tolerance limits.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record ProductionAssessmentAttributeValueDto(
    object Value,
    string PassedIndexColor,
    IEnumerable<ProductionAssessmentToleranceLimitDTO> ToleranceLimits
);
