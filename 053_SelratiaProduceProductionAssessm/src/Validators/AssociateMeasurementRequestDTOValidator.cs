/*
 * Validates a measurement association request: identifier rules, a non-empty averaged measurement
 * checked by its own validator, and a defined assessment kind.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.Measurement;
using FluentValidation;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators
{
	public sealed class AssociateMeasurementRequestDTOValidator : AssessmentJobIdentifierValidator<AssociateMeasurementRequestDTO>
	{
		public AssociateMeasurementRequestDTOValidator()
		{
			// Check identifier
			ConfigureBaseValidationRules();

			// Check Measurement
			RuleFor(m => m.Measurement)
				.NotEmpty().WithErrorCode("missing_measurement");

			// A null Measurement fails only the NotEmpty rule above, because the nested validator
			// is skipped for null values.
			RuleFor(dto => dto.Measurement)
				.SetValidator(new AveragedMeasurementDTOValidator());

			// Check AssessmentKind
			RuleFor(dto => dto.AssessmentKind)
				.IsInEnum()
				.WithErrorCode("invalid_assessment_type");
		}
	}
}
