/*
 * Validates a request to save a batch measurement. Job and target IDs must be non-empty GUIDs.
 * Exactly one of a single or an averaged measurement must be supplied. The spectrum array of
 * whichever one is supplied needs a non-empty first row.
 */
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

public class SaveBatchMeasurementRequestDtoValidator
    : AbstractValidator<SaveBatchMeasurementRequestDto>, IDtoValidator
{
    public SaveBatchMeasurementRequestDtoValidator()
    {
        RuleFor(r => r.JobId)
            .NotEqual(Guid.Empty)
            .WithMessage("Job ID must not be empty.");

        RuleFor(r => r.TargetId)
            .NotEqual(Guid.Empty)
            .WithMessage("Target ID must not be empty.");

        // Both set or both null fails this check, so an empty payload and a doubled payload are
        // rejected alike.
        RuleFor(r => r)
            .Must(dto => (dto.SingleMeasurement != null && dto.AveragedMeasurement == null)
                      || (dto.SingleMeasurement == null && dto.AveragedMeasurement != null))
            .WithMessage("Exactly one of SingleMeasurement or AveragedMeasurement must be provided.");

        When(r => r.SingleMeasurement != null, () =>
        {
            // This rule runs only when SingleMeasurement is present. Only the first row's length
            // is checked, so later rows may be empty.
            RuleFor(r => r.SingleMeasurement!.Spectra)
                .Must(spectra => spectra is not null && spectra.Length > 0 && spectra[0].Length > 0)
                .WithMessage("Spectra must not be null and must contain at least one non-empty row.");
        });

        When(r => r.AveragedMeasurement != null, () =>
        {
            // The same first-row check is applied to the averaged measurement's spectrum over
            // white.
            RuleFor(r => r.AveragedMeasurement!.MeasuredSpectrumOverWhite)
                .Must(spectrum => spectrum is not null && spectrum.Length > 0 && spectrum[0].Length > 0)
                .WithMessage("MeasuredSpectrumOverWhite must not be null and must contain at least one non-empty row.");
        });
    }
}
