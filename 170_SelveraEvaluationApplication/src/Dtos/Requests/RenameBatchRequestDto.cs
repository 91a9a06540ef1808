/*
 * Immutable request record carrying only the new name for a batch.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record RenameBatchRequestDto
    (
        string Name
    );
}
