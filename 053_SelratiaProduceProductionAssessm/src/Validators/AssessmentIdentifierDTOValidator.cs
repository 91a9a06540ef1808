/*
 * Checks an assessment identifier: batch and sample ids must be non-empty, and the container type
 * and assessment type must be present and be defined enum members.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using FluentValidation;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators
{
	public sealed class AssessmentIdentifierDTOValidator : AbstractValidator<AssessmentIdentifierDTO>
	{
		public AssessmentIdentifierDTOValidator()
		{
			RuleFor(i => i.BatchId).NotEmpty().WithErrorCode("invalid_assessment_identifier_no_batchId");
			RuleFor(i => i.SampleId).NotEmpty().WithErrorCode("invalid_assessment_identifier_no_sampleId");
			// IsInEnum lets null through, so a null container type gets only the no_containertype
			// code, while an undefined value gets invalid_assessment_container_type; the
			// assessment type rules below split the same way.
			RuleFor(i => i.AssessmentContainerType).NotNull().WithErrorCode("invalid_assessment_identifier_no_containertype");
			RuleFor(i => i.AssessmentContainerType).IsInEnum().WithErrorCode("invalid_assessment_container_type");
			RuleFor(i => i.AssessmentType).NotNull().WithErrorCode("invalid_assessment_identifier_no_assessmenttype");
			RuleFor(i => i.AssessmentType).IsInEnum().WithErrorCode("invalid_assessment_type");
		}
	}
}
