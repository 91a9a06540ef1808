/*
 * Sequence part of an identifier: required id and the assessment type.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class SequenceDto
{
    public required string Id { get; set; }
    public required ProductionAssessmentType Type { get; set; }
}
