/*
 * Request carrying the new, required status for a job.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record UpdateJobStatusRequestDto(JobStatusEnum Status);
}
