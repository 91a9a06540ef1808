/*
 * Immutable record pairing a ColorHAssessmentEnum with a quantification value, compared by value.
 */
namespace Selratia.Compute.Abstractions.Enums.Assessment;

public record ColorHAssessmentDto(ColorHAssessmentEnum ColorHAssessment, ColorAssessmentQuantificationEnum ColorAssessmentQuantification);
