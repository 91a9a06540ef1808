using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;
/// <summary>
/// Validates a PartialUpdateJobRequestDto; a missing PassFailStrategy leaves the request valid, so
/// only supplied values are range-checked against the enum.
/// </summary>
public class PartialUpdateJobRequestDtoValidator : AbstractValidator<PartialUpdateJobRequestDto>, IDtoValidator
{
    /// <summary>
    /// Registers the single rule: an absent strategy is accepted, a present one must be a defined
    /// enum member.
    /// </summary>
    public PartialUpdateJobRequestDtoValidator()
    {
        // Business rule: when a PassFailStrategy is supplied, it must be one of the
        // recognized enumeration values.
        RuleFor(r => r.PassFailStrategy)
            .IsInEnum()
            .When(r => r.PassFailStrategy.HasValue)
            .WithMessage("Pass/fail strategy must be a valid value.");
    }
}
