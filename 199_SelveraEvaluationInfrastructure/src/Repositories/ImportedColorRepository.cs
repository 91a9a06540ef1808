/*
 * Stores and removes colours imported from files, together with their coordinates, on top of the
 * shared base repository. Deletes by file, job or external id run as single set-based statements
 * in the database. BulkSaveAsync goes through the base add path, and the two read methods load the
 * coordinates eagerly with the colours.
 */
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Repositories;

public class ImportedColorRepository(IDbContextProvider<EvaluationDbContext> context)
    : BaseRepository<ImportedColor, EvaluationDbContext, Guid>(context), IImportedColorRepository
{
    /// <summary>
    /// Like the other deletes, this runs directly against the database and skips the change tracker
    /// and SaveChanges.
    /// </summary>
    public async Task DeleteByFileIdAsync(Guid fileId, CancellationToken token)
        => await _dbSet
            .Where(c => c.FileId == fileId)
            .ExecuteDeleteAsync(token);

    public async Task DeleteByJobIdAsync(Guid jobId, CancellationToken token)
        => await _dbSet
            .Where(c => c.JobId == jobId)
            .ExecuteDeleteAsync(token);

    /// <summary>
    /// An empty id list matches no rows, so nothing is deleted.
    /// </summary>
    public async Task DeleteByExternalColorIdsAsync(IEnumerable<string> externalColorIds, CancellationToken token)
        => await _dbSet
            .Where(c => externalColorIds.Contains(c.ExternalColorId))
            .ExecuteDeleteAsync(token);

    /// <summary>
    /// AddRange and a single SaveChanges write all colours in one save; an empty list saves nothing
    /// new. As in AddEntitiesAsync, the colours are removed again when the save fails.
    /// </summary>
    public async Task BulkSaveAsync(IList<ImportedColor> colors, CancellationToken token)
        => await AddEntitiesAsync(colors.ToList(), token);

    /// <summary>
    /// Include loads each colour's coordinates in the same query, and the returned colours are
    /// tracked.
    /// </summary>
    public async Task<IList<ImportedColor>> GetByFileIdWithCoordinatesAsync(Guid fileId, CancellationToken token)
        => await _dbSet
            .Include(c => c.ColorCoordinates)
            .Where(c => c.FileId == fileId)
            .ToListAsync(token);

    /// <summary>
    /// Returns null when no colour has this id.
    /// </summary>
    public async Task<ImportedColor?> GetByIdWithCoordinatesAsync(Guid id, CancellationToken token)
        => await _dbSet
            .Include(c => c.ColorCoordinates)
            .FirstOrDefaultAsync(c => c.Id == id, token);
}
