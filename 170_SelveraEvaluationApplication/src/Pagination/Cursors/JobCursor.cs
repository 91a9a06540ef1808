/*
 * Carries the row offset that a paging cursor for job summaries encodes.
 */
namespace Selvera.Evaluation.Application.Pagination.Cursors;

public record JobCursor(int Offset);
