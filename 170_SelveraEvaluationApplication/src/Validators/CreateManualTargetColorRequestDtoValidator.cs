using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validator for <see cref="CreateManualTargetColorRequestDto"/>.
/// </summary>
public class CreateManualTargetColorRequestDtoValidator : AbstractValidator<CreateManualTargetColorRequestDto>, IDtoValidator
{
    /// <summary>
    /// Creates a new instance of <see cref="CreateManualTargetColorRequestDtoValidator"/>.
    /// </summary>
    public CreateManualTargetColorRequestDtoValidator()
    {
        // Rejects Guid.Empty, which is what a missing JobId binds to.
        _ = RuleFor(r => r.JobId)
            .NotEqual(Guid.Empty)
            .WithMessage("Job ID must not be empty.");
    }
}
