/*
 * Carries a requested page size and page number as an immutable pair.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record ProductionAssessmentPaginationInfoDTO(
    int Size,
    int Page
);
