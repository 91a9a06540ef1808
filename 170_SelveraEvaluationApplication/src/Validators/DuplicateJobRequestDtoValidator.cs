using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using Selvera.Evaluation.Domain.Models.JobAggregate;

using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validator for <see cref="DuplicateJobRequestDto"/>.
/// </summary>
public class DuplicateJobRequestDtoValidator : AbstractValidator<DuplicateJobRequestDto>, IDtoValidator
{
    #region Public Constructors

    /// <summary>
    /// Creates a new instance of <see cref="DuplicateJobRequestDtoValidator"/>.
    /// </summary>
    public DuplicateJobRequestDtoValidator()
    {
        // NotEmpty rejects null, empty and whitespace-only names, unlike the template job name
        // rule.
        _ = RuleFor(r => r.NewJobName)
            .NotEmpty()
            .MaximumLength(Job.MaxNameLength);
    }
    #endregion
}
