/*
 * Adds, updates and queries batches through the shared base repository, and turns a database
 * duplicate-key error on the per-job measurement name index into a
 * BatchNameAlreadyExistsException. The three write overrides wrap the base call and use
 * IsBatchNameViolation as an exception filter, so any other DbUpdateException passes through
 * unchanged. The read methods filter the context's batch set by job, target or id, and
 * DeleteByTargetIdAsync removes rows directly in the database.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Selvera.Evaluation.Common.Exceptions.Batches;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;

namespace Selvera.Evaluation.Infrastructure.Repositories;

// Errores de persistencia (constraints, duplicados, etc.) fallan via
// SaveChanges dentro de BaseRepository, no de forma implicita. Solo debemos
// interceptar la violacion del unique index por nombre del Batch para que
// coincida con el comportamiento actual del anadir batch.

public class BatchRepository(IDbContextProvider<EvaluationDbContext> context)
    : BaseRepository<Batch, EvaluationDbContext, Guid>(context), IBatchRepository
{
    public override async Task AddEntityAsync(Batch batch, CancellationToken ct)
    {
        try
        {
            await base.AddEntityAsync(batch, ct);
        }
        catch (DbUpdateException ex) when (IsBatchNameViolation(ex))
        {
            // The exception carries only the name of the batch's first measurement.
            throw new BatchNameAlreadyExistsException(batch.Measurements[0].Name);
        }
    }

    public override async Task AddEntitiesAsync(IReadOnlyList<Batch> batches, CancellationToken ct)
    {
        try
        {
            await base.AddEntitiesAsync(batches, ct);
        }
        catch (DbUpdateException ex) when (IsBatchNameViolation(ex))
        {
            // Which batch clashed is not known here, so every measurement name of every batch is
            // joined; batches with measurements A, B and C give "A, B, C".
            throw new BatchNameAlreadyExistsException(string.Join(", ", batches
                .SelectMany(b => b.Measurements)
                .Select(m => m.Name)));
        }
    }

    /// <summary>
    /// Updates get the same translation as adds, so an update that gives a measurement a name
    /// already used in its job also surfaces as BatchNameAlreadyExistsException.
    /// </summary>
    public override async Task UpdateEntityAsync(Batch batch, CancellationToken ct)
    {
        try
        {
            await base.UpdateEntityAsync(batch, ct);
        }
        catch (DbUpdateException ex) when (IsBatchNameViolation(ex))
        {
            throw new BatchNameAlreadyExistsException(batch.Measurements[0].Name);
        }
    }

    /// <summary>
    /// True when another batch of the same job has a measurement with exactly this name; the batch
    /// with excludeBatchId is left out, so a batch does not match its own name.
    /// </summary>
    public async Task<bool> NameExistsInJobAsync(Guid jobId, string name, Guid excludeBatchId, CancellationToken ct) 
        => await _dbSet.AnyAsync(b => b.JobId == jobId && b.Id != excludeBatchId && b.Measurements.Any(m => m.Name == name), ct);

    /// <summary>
    /// SQL Server reports 2601 for a duplicate key in a unique index and 2627 for a unique
    /// constraint; checking the index name in the message limits the match to the measurement name
    /// index, so other duplicate keys still surface as DbUpdateException.
    /// </summary>
    private static bool IsBatchNameViolation(DbUpdateException ex) => ex.InnerException is SqlException sql
                                                                      && sql.Number is 2601 or 2627
                                                                      && sql.Message.Contains("IX_BatchMeasurements_JobId_Name");

    public async Task<IReadOnlyList<Batch>> GetByTargetIdsAsync(
        IReadOnlyCollection<Guid> targetIds,
        bool trackChanges,
        CancellationToken ct)
    {
        // An empty id list returns an empty list without querying the database.
        if (targetIds.Count == 0) return [];

        // Contains over the id collection is translated into an SQL IN filter on TargetId.
        var query = _dbSet.Where(s => targetIds.Contains(s.TargetId));
        // Untracked results suit plain reads; tracked ones are needed when the caller will change
        // the batches and save them.
        return await(!trackChanges ? query.AsNoTracking() : query).ToListAsync(ct);
    }

    public async Task<bool> TargetHasBatchesAsync(Guid targetId, CancellationToken ct)
        => await _dbSet.AnyAsync(s => s.TargetId == targetId, ct);

    public async Task<int> CountByJobIdAsync(Guid jobId, CancellationToken ct)
        => await _dbSet.CountAsync(s => s.JobId == jobId, ct);

    public async Task<IReadOnlyList<Batch>> GetByJobIdAsync(Guid jobId, bool trackChanges, CancellationToken ct)
    {
        // Unlike the id lookups, this has no empty-input shortcut; a job without batches just
        // yields an empty list.
        var query = _dbSet.Where(s => s.JobId == jobId);
        return await (!trackChanges ? query.AsNoTracking() : query).ToListAsync(ct);
    }

    public async Task<IReadOnlyList<Batch>> GetByIdsAsync(IReadOnlyCollection<Guid> ids, CancellationToken ct)
    {
        if (ids.Count == 0) return [];

        // Results are always untracked, whatever the caller needs, unlike GetByJobIdAsync and
        // GetByTargetIdsAsync.
        return await _dbSet
            .AsNoTracking()
            .Where(s => ids.Contains(s.Id))
            .ToListAsync(ct);
    }

    /// <summary>
    /// ExecuteDeleteAsync issues one DELETE in the database without loading rows or calling
    /// SaveChanges, so batches already tracked by the context stay tracked.
    /// </summary>
    public async Task DeleteByTargetIdAsync(Guid targetId, CancellationToken ct)
        => await _dbSet
            .Where(s => s.TargetId == targetId)
            .ExecuteDeleteAsync(ct);
}
