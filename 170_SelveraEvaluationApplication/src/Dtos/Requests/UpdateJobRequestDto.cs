/*
 * Request to update a job; JobStatus is nullable, so a status may be left out while tolerances are
 * still sent.
 */
using System.Collections.Generic;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record UpdateJobRequestDto(JobStatusEnum? JobStatus, IReadOnlyList<ToleranceIlluminantLimitDto> Tolerances);
}
