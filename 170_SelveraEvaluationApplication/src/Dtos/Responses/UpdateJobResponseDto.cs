/*
 * Wraps a single job in a one-field response record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses
{
    public record UpdateJobResponseDto (JobDto Job);
}
