/*
 * Pages through all measurements of a target's batches with offset paging, flattening them into
 * rows ordered by batch creation date, batch id and measurement sequence number. One row past the
 * page size is fetched to learn whether another page exists, and that row is then dropped.
 */
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.ReadModels;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Queries;

public class JobPreviewGridQueries : IJobPreviewGridQueries
{
    private readonly IDbContextProvider<EvaluationDbContext> _contextProvider;

    public JobPreviewGridQueries(IDbContextProvider<EvaluationDbContext> contextProvider)
    {
        _contextProvider = contextProvider;
    }

    public async Task<(IReadOnlyList<BatchMeasurementPreviewRow> Rows, bool HasNext)> GetBatchMeasurementPageAsync(
        Guid targetId,
        int? pageSize,
        int? cursorOffset,
        CancellationToken ct)
    {
        // TargetId lives on Batch, so project from there with a flattened ordering by seq so paging
        // is stable across calls (rows don't have to be revisited).
        var query = _contextProvider.GetDbContext().Batches
            .AsNoTracking()
            .Where(s => s.TargetId == targetId)
            .SelectMany(s => s.Measurements, (s, m) =>
                new { s.Id, s.CreationDate, Measurement = m })
            .OrderBy(x => x.CreationDate)
            .ThenBy(x => x.Id)
            .ThenBy(x => x.Measurement.SequenceNumber)
            .AsQueryable();

        // A null, zero or negative offset starts at the first row.
        if (cursorOffset is { } offset && offset > 0)
        {
            query = query.Skip(offset);
        }

        // Fetches one extra row, so a page size of 20 takes 21. A null page size takes
        // int.MaxValue, since the subtraction keeps the added one from overflowing.
        var fetchSize = (pageSize ?? int.MaxValue - 1) + 1;
        query = query.Take(fetchSize);

        var rows = await query
            .Select(x => new BatchMeasurementPreviewRow(
                BatchId: x.Id,
                BatchCreationDate: x.CreationDate,
                Measurement: x.Measurement))
            .ToListAsync(ct);

        // With no page size this is always false. With size 20 and 21 rows returned, it is true
        // and the 21st row is removed.
        var hasMore = pageSize is { } size && rows.Count > size;
        if (hasMore) rows.RemoveAt(rows.Count - 1);

        return (rows, hasMore);
    }
}
