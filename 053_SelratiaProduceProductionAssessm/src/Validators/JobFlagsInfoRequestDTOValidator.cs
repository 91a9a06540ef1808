namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using FluentValidation;

/// <summary>
/// Request dto validator for all production assessment endpoints requiring a job identifier.
/// </summary>
public sealed class JobFlagsInfoRequestDTOValidator : AssessmentJobIdentifierValidator<JobFlagsInfoRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="JobFlagsInfoRequestDTOValidator"/>.
    /// </summary>
    public JobFlagsInfoRequestDTOValidator()
    {
        ConfigureBaseValidationRules();

        // IsInEnum rejects undefined numeric values first; the Must then narrows to the two kinds
        // these endpoints serve.
        RuleFor(dto => dto.AssessmentKind)
            .IsInEnum()
            .Must(kind => kind is AssessmentTypeEnum.ProductionAssessment or AssessmentTypeEnum.BatchCorrection)
            .WithErrorCode("invalid_assessment_type");
    }
}
