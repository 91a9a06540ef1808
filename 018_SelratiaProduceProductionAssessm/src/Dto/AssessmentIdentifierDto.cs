/*
 * Identifies an assessment by job and sequence, both required at object creation.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class AssessmentIdentifierDto
{
    public required JobDto Job { get; init; }
    public required SequenceDto Sequence { get; init; }
}
