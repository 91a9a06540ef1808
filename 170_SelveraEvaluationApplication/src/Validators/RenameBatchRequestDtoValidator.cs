using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Helpers;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validates a <see cref="RenameBatchRequestDto"/>.
/// </summary>
public class RenameBatchRequestDtoValidator : AbstractValidator<RenameBatchRequestDto>, IDtoValidator
{
    /// <summary>
    /// Maximum allowed length (after trimming) of the new batch name.
    /// </summary>
    public const int MaxNameLength = 50;

    /// <summary>
    /// The blank check runs first on its own; the length and character rules are guarded by When so
    /// that Trim is never called on a null name, and a blank name yields one message only.
    /// </summary>
    public RenameBatchRequestDtoValidator()
    {
        // Input-integrity rule: the new name must not be blank/whitespace-only
        // (empty or only whitespace counts as invalid).
        RuleFor(r => r.Name)
            .Must(name => !string.IsNullOrWhiteSpace(name))
            .WithMessage("Batch name must not be empty.");

        // Input-integrity rule: the trimmed new name must not exceed the
        // maximum length. Evaluated only once the name is non-blank.
        RuleFor(r => r.Name)
            .Must(name => name.Trim().Length <= MaxNameLength)
            .When(r => !string.IsNullOrWhiteSpace(r.Name))
            .WithMessage($"Batch name must not exceed {MaxNameLength} characters.");

        // Input-integrity rule: the trimmed name may only contain the characters
        // accepted by BatchNameRules. Evaluated only once the name is non-blank.
        RuleFor(r => r.Name)
            .Must(name => BatchNameRules.HasAllowedCharacters(name.Trim()))
            .When(r => !string.IsNullOrWhiteSpace(r.Name))
            .WithMessage("Batch name may only contain letters, digits, spaces and hyphens.");
    }
}
