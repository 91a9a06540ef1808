/*
 * Validates an accept-existing request using only the shared identifier rules from the generic
 * base validator, with no request-specific checks.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using FluentValidation;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators
{
	public sealed class AcceptExistingRequestDTOValidator : AssessmentJobIdentifierValidator<AcceptExistingRequestDTO>
	{
		public AcceptExistingRequestDTOValidator()
		{
			// Check identifier
			ConfigureBaseValidationRules();
		}
	}
}
