namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

/// <summary>
/// Request dto validator for all production assessment endpoints requiring a result detail.
/// </summary>
public sealed class SendResultRequestDTOValidator : AssessmentJobIdentifierValidator<SendResultRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="SendResultRequestDTOValidator"/>.
    /// </summary>
    public SendResultRequestDTOValidator() =>
        ConfigureBaseValidationRules();
}
