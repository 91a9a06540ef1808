/*
 * Pairs a batch identifier with its name in one response.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record RenameBatchResponseDto(Guid BatchId, string Name);
