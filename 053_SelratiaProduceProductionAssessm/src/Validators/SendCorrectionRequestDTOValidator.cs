namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

/// <summary>
/// Request dto validator for all production assessment endpoints requiring a correction detail.
/// </summary>
public class SendCorrectionRequestDTOValidator : AssessmentJobIdentifierValidator<SendCorrectionRequestDTO>
{
    /// <summary>
    /// Constructor of <see cref="SendCorrectionRequestDTOValidator"/>.
    /// </summary>
    public SendCorrectionRequestDTOValidator() =>
        ConfigureBaseValidationRules();
}
