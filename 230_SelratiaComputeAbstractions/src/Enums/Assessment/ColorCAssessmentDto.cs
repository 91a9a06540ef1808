/*
 * Immutable record pairing a ColorCAssessmentEnum with a quantification value, compared by value.
 */
namespace Selratia.Compute.Abstractions.Enums.Assessment;

public record ColorCAssessmentDto(ColorCAssessmentEnum ColorCAssessment, ColorAssessmentQuantificationEnum ColorAssessmentQuantification);
