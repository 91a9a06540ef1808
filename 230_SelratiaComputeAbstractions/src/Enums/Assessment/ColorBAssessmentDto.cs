/*
 * Immutable record pairing a ColorBAssessmentEnum with a quantification value, compared by value.
 */
namespace Selratia.Compute.Abstractions.Enums.Assessment;

public record ColorBAssessmentDto(ColorBAssessmentEnum ColorBAssessment, ColorAssessmentQuantificationEnum ColorAssessmentQuantification);
