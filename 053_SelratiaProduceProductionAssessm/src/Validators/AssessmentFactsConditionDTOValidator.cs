/*
 * Checks that a facts condition carries an instrument type, an instrument serial number and an
 * aperture, reporting a separate error code for each one that is null.
 */
using FluentValidation;
using Selratia.Services.Concerns.Abstractions.DTOs;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators
{
	public sealed class AssessmentFactsConditionDTOValidator : AbstractValidator<Selratia.Services.Concerns.Abstractions.DTOs.FactsConditionDTO>
	{

        public AssessmentFactsConditionDTOValidator()
		{
			// NotNull rejects only null, so a value that is present but empty still passes these
			// three rules.
			RuleFor(c => c.InstrumentType).NotNull().WithErrorCode("invalid_fact_conditions_no_instrumentTypeId");
            RuleFor(c => c.InstrumentSerialNumber).NotNull().WithErrorCode("invalid_fact_conditions_no_instrumentSerialNumber");
            RuleFor(c => c.Aperture).NotNull().WithErrorCode("invalid_fact_conditions_no_aperture");
        }

    }
}
