/*
 * Loads jobs with their targets and keeps a per-job history of archived versions.
 * ArchiveCurrentVersionAsync reads the job untracked and numbers the new history row after the
 * highest stored version. It saves that row, then deletes the oldest rows so that at most
 * MaxVersionsRetained remain. GetHistoryVersionAsync reads one of those rows back.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Selvera.Evaluation.Infrastructure.Mappers;

namespace Selvera.Evaluation.Infrastructure.Repositories;

public class JobRepository(IDbContextProvider<EvaluationDbContext> context)
    : BaseRepository<Job, EvaluationDbContext, Guid>(context), IJobRepository
{

    /// <summary>
    /// Number of newest history versions kept per job after each archive.
    /// </summary>
    public const int MaxVersionsRetained = 10;

    /// <summary>
    /// Overrides the base lookup so that the job's targets are loaded with it.
    /// </summary>
    public override async Task<Job?> GetEntityByIdAsync(Guid id, bool trackChanges, CancellationToken ct)
    {
        var query = _dbSet
            .Include(j => j.Targets)
            .Where(j => j.Id == id);

        return trackChanges
            ? await query.FirstOrDefaultAsync(ct)
            : await query.AsNoTracking().FirstOrDefaultAsync(ct);
    }

    /// <summary>
    ///     Computes the next version number, inserts the history row and prunes versions
    ///     older than the most recent <see cref="MaxVersionsRetained"/>.
    /// </summary>
    public async Task<int> ArchiveCurrentVersionAsync(Guid jobId, string? archivedBy, string? changeType, CancellationToken ct)
    {
        // Read untracked, as the job is only passed to the mapper; a missing job raises
        // JobNotFoundException before anything is written.
        var job = await GetEntityByIdAsync(jobId, false, ct) ?? throw new JobNotFoundException(jobId);

        // The cast to int? makes MaxAsync return null for a job with no history instead of
        // throwing, and ?? 0 then makes the first version 1.
        var maxVersion = await _context.JobHistory
            .Where(h => h.JobId == jobId)
            .MaxAsync(h => (int?)h.Version, ct) ?? 0;

        var nextVersion = maxVersion + 1;

        var history = JobHistoryMapper.ToHistory(job, nextVersion, archivedBy, changeType);
        await _context.JobHistory.AddAsync(history, ct);
        // The row is saved before pruning, and the threshold is derived from the new number, so
        // the new row is never among those deleted.
        await _context.SaveChangesAsync(ct);

        // With nextVersion 12 the threshold is 2, so versions 1 and 2 are deleted and versions 3
        // to 12, ten rows, stay; up to version 10 nothing is deleted.
        var threshold = nextVersion - MaxVersionsRetained;
        if (threshold > 0)
        {
            await _context.JobHistory
                .Where(h => h.JobId == jobId && h.Version <= threshold)
                .ExecuteDeleteAsync(ct);
        }

        return nextVersion;
    }

    /// <summary>
    /// A null version returns the highest-numbered row; in both cases null comes back when nothing
    /// matches.
    /// </summary>
    public async Task<JobHistory?> GetHistoryVersionAsync(Guid jobId, int? version, CancellationToken ct)
    {
        var query = _context.JobHistory.Where(h => h.JobId == jobId);

        return version.HasValue
            ? await query.FirstOrDefaultAsync(h => h.Version == version.Value, ct)
            : await query.OrderByDescending(h => h.Version).FirstOrDefaultAsync(ct);
    }

}
