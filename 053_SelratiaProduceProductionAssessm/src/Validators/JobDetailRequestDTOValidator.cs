namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

/// <summary>
/// Request dto validator for all production assessment endpoints requiring a job identifier.
/// </summary>
public class JobDetailRequestDTOValidator : AssessmentJobIdentifierValidator<JobDetailRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="JobDetailRequestDTOValidator"/>.
    /// </summary>
    public JobDetailRequestDTOValidator() =>
        ConfigureBaseValidationRules();
}
