using FluentValidation;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validator for <see cref="CreateJobFromTemplateRequestDto"/>.
/// </summary>
public class CreateJobFromTemplateRequestDtoValidator : AbstractValidator<CreateJobFromTemplateRequestDto>, IDtoValidator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CreateJobFromTemplateRequestDtoValidator"/> class.
    /// </summary>
    public CreateJobFromTemplateRequestDtoValidator()
    {
        // Job names are capped by the template limit, not Job.MaxNameLength; an empty or null name
        // passes because MaximumLength ignores null.
        _ = RuleFor(r => r.JobName)
            .MaximumLength(TemplateSavingSettings.MaxNameLength);
    }
}
