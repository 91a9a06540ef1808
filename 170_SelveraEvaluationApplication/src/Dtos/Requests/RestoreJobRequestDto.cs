/*
 * Immutable request record whose only member, Version, is a nullable integer.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record RestoreJobRequestDto
    (
        int? Version
    );
}
