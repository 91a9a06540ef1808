/*
 * Extends the base repository for imported colors with bulk deletion by file, job or external
 * color ids, and with a bulk save. It also adds loads by file or by id that include coordinates,
 * while inheriting the imported color read-only interface.
 */
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
public interface IImportedColorRepository : IBaseRepository<ImportedColor, Guid>, IImportedColorReadOnlyRepository
{
    Task DeleteByFileIdAsync(Guid fileId, CancellationToken ct);
    Task DeleteByJobIdAsync(Guid jobId, CancellationToken ct);
    Task DeleteByExternalColorIdsAsync(IEnumerable<string> externalColorIds, CancellationToken ct);
    Task BulkSaveAsync(IList<ImportedColor> colors, CancellationToken ct);
    Task<IList<ImportedColor>> GetByFileIdWithCoordinatesAsync(Guid fileId, CancellationToken ct);
    Task<ImportedColor> GetByIdWithCoordinatesAsync(Guid id, CancellationToken ct);
}
