/*
 * Validates a measured color request. The job id must be non-empty, exactly one of the single or
 * averaged measurement must be present, and the spectrum array of the one given must have a
 * non-empty first row.
 */
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validator for MeasuredColorRequestDto.
/// </summary>
public class MeasuredColorRequestDtoValidator : AbstractValidator<MeasuredColorRequestDto>, IDtoValidator
{
    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MeasuredColorRequestDtoValidator"/> class.
    /// </summary>
    public MeasuredColorRequestDtoValidator()
    {
        _ = RuleFor(r => r.JobId)
            .NotEqual(Guid.Empty)
            .WithMessage("Job ID must not be empty.");

        // This is an exclusive or: both measurements set, or both null, fails with this one
        // message.
        _ = RuleFor(r => r)
            .Must(dto => (dto.SingleMeasurement is not null && dto.AveragedMeasurement is null) ||
                         (dto.SingleMeasurement is null && dto.AveragedMeasurement is not null))
            .WithMessage("Exactly one of SingleMeasurement or AveragedMeasurement must be provided.");

        // The guard makes the row rule run only when the measurement exists, so the null-forgiving
        // access is never reached on null. Only the first row is checked, so a second empty row
        // passes.
        _ = When(r => r.SingleMeasurement is not null, () =>
        {
            _ = RuleFor(r => r.SingleMeasurement!.Spectra)
                .Must(spectra => spectra is not null && spectra.Length > 0 && spectra[0].Length > 0)
                .WithMessage("Spectra must not be null and must contain at least one non-empty row.");
        });

        // This mirrors the single-measurement rule. It checks only the spectrum over white, and
        // only its first row.
        _ = When(r => r.AveragedMeasurement is not null, () =>
        {
            _ = RuleFor(r => r.AveragedMeasurement!.MeasuredSpectrumOverWhite)
                .Must(spectrum => spectrum is not null && spectrum.Length > 0 && spectrum[0].Length > 0)
                .WithMessage("MeasuredSpectrumOverWhite must not be null and must contain at least one non-empty row.");
        });
    }
    #endregion
}
