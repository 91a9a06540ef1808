/*
 * Checks an averaged measurement: spectral data must exist and be non-empty, the colour
 * coordinates and facts condition must be set, and the facts condition passes through its own
 * validator.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

using Selratia.Services.Concerns.Abstractions.DTOs;

using FluentValidation;


/// <summary>
/// Validator class fo <see cref="AveragedMeasurementDTO"/>.
/// </summary>
public sealed class AveragedMeasurementDTOValidator : AbstractValidator<AveragedMeasurementDTO>
{
    /// <summary>
    /// Constructor of <see cref="AveragedMeasurementDTOValidator"/>.
    /// </summary>
    public AveragedMeasurementDTOValidator()
    {
        // A null list fails this pattern just like an empty one, so both report
        // missing_spectral_data.
        RuleFor(am => am.MeasuredSpectrumOverWhite)
            .Must(x => x is { Count: > 0 })
            .WithErrorCode("missing_spectral_data");

        RuleFor(am => am.ColorCoordLabCh)
            .NotNull()
            .WithErrorCode("missing_colorcoordlabch");

        RuleFor(am => am.FactsCondition)
            .NotNull()
            .WithErrorCode("missing_fact_conditions");

        // A null facts condition skips this child validator, leaving only missing_fact_conditions.
        RuleFor(dto => dto.FactsCondition)
            .SetValidator(new AssessmentFactsConditionDTOValidator());
    }
}
