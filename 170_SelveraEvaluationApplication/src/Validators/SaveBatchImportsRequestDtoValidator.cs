using System;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validates a <see cref="SaveBatchImportsRequestDto"/>.
/// </summary>
/// <remarks>
/// These are pure shape / empty rules on the request's identifiers.
/// </remarks>
public class SaveBatchImportsRequestDtoValidator : AbstractValidator<SaveBatchImportsRequestDto>, IDtoValidator
{
    /// <summary>
    /// NotEmpty rejects both a null and an empty id list; the per-element rule then catches
    /// Guid.Empty entries, which NotEmpty on the list does not inspect.
    /// </summary>
    public SaveBatchImportsRequestDtoValidator()
    {
        // Input-integrity rule: ImportColorIds must be supplied and non-empty.
        RuleFor(r => r.ImportColorIds)
            .NotEmpty()
            .WithMessage("At least one import color ID must be provided.");

        // Input-integrity rule: no element of ImportColorIds may equal Guid.Empty.
        RuleForEach(r => r.ImportColorIds)
            .NotEqual(Guid.Empty)
            .WithMessage("Import color ID must not be empty.");

        // Input-integrity rule: the job id must be non-empty.
        RuleFor(r => r.JobId)
            .NotEqual(Guid.Empty)
            .WithMessage("Job ID must not be empty.");

        // Input-integrity rule: the target id must be non-empty.
        RuleFor(r => r.TargetId)
            .NotEqual(Guid.Empty)
            .WithMessage("Target ID must not be empty.");
    }
}
