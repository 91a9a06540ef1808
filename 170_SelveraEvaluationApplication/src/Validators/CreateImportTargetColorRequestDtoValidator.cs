/*
 * Rejects a request whose import color id or job id is the all-zero Guid, giving each case its own
 * message.
 */
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validator for <see cref="CreateImportTargetColorRequestDto"/>.
/// </summary>
public class CreateImportTargetColorRequestDtoValidator : AbstractValidator<CreateImportTargetColorRequestDto>, IDtoValidator
{
    #region Public Constructors

    /// <summary>
    /// Creates a new instance of <see cref="CreateImportTargetColorRequestDtoValidator"/>.
    /// </summary>
    public CreateImportTargetColorRequestDtoValidator()
    {
        // The two rules are independent, so a request with both ids empty reports two errors
        // rather than stopping at the first.
        _ = RuleFor(r => r.ImportColorId)
            .NotEqual(Guid.Empty)
            .WithMessage("Import color ID must not be empty.");

        _ = RuleFor(r => r.JobId)
            .NotEqual(Guid.Empty)
            .WithMessage("Job ID must not be empty.");
    }
    #endregion
}
