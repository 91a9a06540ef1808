/*
 * Immutable record pairing an L assessment with its quantification.
 */
namespace Selratia.Compute.Abstractions.Enums.Assessment;

public record ColorLAssessmentDto(
    ColorLAssessmentEnum ColorLAssessment,
    ColorAssessmentQuantificationEnum ColorAssessmentQuantification
);
