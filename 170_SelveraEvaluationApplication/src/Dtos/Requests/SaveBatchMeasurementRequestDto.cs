/*
 * Request to save one batch measurement, both single and averaged, for a job and target.
 */
using System;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record SaveBatchMeasurementRequestDto(Guid JobId, Guid TargetId, SingleMeasurementDto SingleMeasurement, TorvadexAveragedMeasurementDto AveragedMeasurement);
}
