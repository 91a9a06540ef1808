/*
 * Shares identifier validation among request validators whose DTOs expose an assessment job
 * identifier.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using FluentValidation;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators
{
	public class AssessmentJobIdentifierValidator<T> : AbstractValidator<T> where T : IAssessmentJobIdentifier
	{
		/// <summary>
		/// Each subclass must call this from its constructor; without the call, Identifier goes
		/// unchecked.
		/// </summary>
		protected void ConfigureBaseValidationRules()
		{
			// Check identifier
			RuleFor(dto => dto.Identifier).SetValidator(new AssessmentIdentifierDTOValidator());
		}
	}
}
