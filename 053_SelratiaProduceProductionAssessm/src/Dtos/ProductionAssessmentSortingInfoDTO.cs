/*
 * Immutable pairing of a sorting key and direction, both taken from domain enums, with value
 * equality.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record ProductionAssessmentSortingInfoDTO(
    ProductionAssessmentSortingKeyEnum Key,
    ProductionAssessmentSortingDirectionEnum Direction
);
