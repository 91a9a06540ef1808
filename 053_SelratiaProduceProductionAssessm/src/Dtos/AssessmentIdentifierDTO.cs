/*
 * Value record naming an assessment by batch, target and sample ids plus optional type and
 * container enums; equal fields mean equal records.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record AssessmentIdentifierDTO(
	string BatchId,
	string TargetId,
	string SampleId,
	AssessmentTypeEnum? AssessmentType,
	AssessmentContainerTypeEnum? AssessmentContainerType
);
