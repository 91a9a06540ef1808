/*
 * Record summarizing a bulk import: how many items were created, updated and skipped, plus the
 * Guids of the skipped items.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record BulkImportResultDto
{
    public required int CreatedCount { get; init; }
    public required int UpdatedCount { get; init; }
    public required int SkippedCount { get; init; }
    public required List<Guid> SkippedIds { get; init; } = [];
}
