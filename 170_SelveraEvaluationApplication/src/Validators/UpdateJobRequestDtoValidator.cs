/*
 * Validates a job update request: an optional job status must be a defined enum value, and every
 * limit configuration in each tolerance entry needs non-empty attribute and parent attribute
 * types.
 */
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

public class UpdateJobRequestDtoValidator
    : AbstractValidator<UpdateJobRequestDto>, IDtoValidator
{
    public UpdateJobRequestDtoValidator()
    {
        // The When clause limits the enum check to requests that carry a status, so a null status
        // is left unvalidated.
        RuleFor(r => r.JobStatus.Value)
            .IsInEnum()
            .When(r => r.JobStatus.HasValue)
            .WithMessage("Job status must be a valid value.");

        RuleForEach(r => r.Tolerances).ChildRules(illuminantLimit =>
        {
            illuminantLimit.RuleForEach(il => il.LimitConfigurations).ChildRules(configuration =>
            {
                configuration.RuleFor(c => c.LimitAttributeType)
                    .NotEmpty()
                    .WithMessage("Tolerance type must be a valid value.");

                configuration.RuleFor(c => c.ParentLimitAttributeType)
                    .NotEmpty()
                    .WithMessage("Parent attribute type must be a valid value.");
            });
        });
    }
}
