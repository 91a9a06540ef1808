using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validates a <see cref="RetrieveJobBatchDataRequestDto"/>.
/// </summary>
/// <remarks>
/// The target must be supplied, the batch list must exist, and when a
/// measurement sequence number is supplied it must be greater than 0.
/// </remarks>
public class RetrieveJobBatchDataRequestDtoValidator : AbstractValidator<RetrieveJobBatchDataRequestDto>, IDtoValidator
{
    /// <summary>
    /// The per-element rule is guarded on BatchIds being non-null, because iterating a null list
    /// would fail instead of reporting the NotNull message; a sequence number of 0 or below is
    /// rejected, null is accepted.
    /// </summary>
    public RetrieveJobBatchDataRequestDtoValidator()
    {
        // Parameter-integrity rule: a target must be identified.
        RuleFor(r => r.TargetId)
            .NotEmpty()
            .WithMessage("Target id must be provided.");

        // Parameter-integrity rule: the batch list must be supplied
        // (an empty list is accepted).
        RuleFor(r => r.BatchIds)
            .NotNull()
            .WithMessage("Batch ids must be provided.");

        // Parameter-integrity rule: a supplied measurement sequence number must
        // be positive (evaluated only when the optional value is present).
        RuleForEach(r => r.BatchIds)
            .Must(reference => !reference.MeasurementSequenceNumber.HasValue
                || reference.MeasurementSequenceNumber.Value > 0)
            .When(r => r.BatchIds != null)
            .WithMessage("Measurement sequence number must be greater than 0 when provided.");
    }
}
