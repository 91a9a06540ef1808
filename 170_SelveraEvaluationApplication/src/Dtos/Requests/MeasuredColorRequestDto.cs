/*
 * Submits a named, annotated color measurement for a job, with fields for a single reading and for
 * an averaged one.
 */
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos.Requests;

namespace Selvera.Evaluation.Application.Dtos.Requests;

public record MeasuredColorRequestDto(
    Guid JobId,
    string ColorName,
    string Notes,
    SingleMeasurementDto SingleMeasurement,
    TorvadexAveragedMeasurementDto AveragedMeasurement
    );
