/*
 * Declares async reads of colorant sets, listing all or one by id, with spectra optionally
 * included.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IColorantSetSearchRepository
{
    Task<IEnumerable<ColorantSetSearchResult>> GetAllAsync(bool includeSpectra);
    Task<ColorantSetSearchResult?> GetDetailsAsync(Guid oid, bool includeSpectra);
}
