/*
 * Immutable record pairing a ColorAAssessmentEnum with a quantification value, compared by value.
 */
namespace Selratia.Compute.Abstractions.Enums.Assessment;

public record ColorAAssessmentDto(ColorAAssessmentEnum ColorAAssessment, ColorAssessmentQuantificationEnum ColorAssessmentQuantification);
