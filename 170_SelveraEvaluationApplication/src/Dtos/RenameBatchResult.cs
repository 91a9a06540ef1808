/*
 * Immutable record holding a batch's ids and its name; Changed defaults to true.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record RenameBatchResult(
    Guid BatchId,
    Guid JobId,
    string Name,
    bool Changed = true
);
