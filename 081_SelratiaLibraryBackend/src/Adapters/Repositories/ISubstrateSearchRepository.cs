/*
 * Declares async reads of substrates with the same shape as the standard search contract: paged
 * search, detail lookup for one id or a list of ids, and folder listing. Only the folder listing
 * accepts a cancellation token, which defaults to none.
 */
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister;
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;
using Selratia.Library.Backend.Infrastructure.Persister.Models;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface ISubstrateSearchRepository
{
    Task<PagedList<SubstrateSearchResult>> SearchSubstratesAsync(SubstrateSearchParameters substrateSearchParameters);
    Task<SubstrateDetail> GetDetailsAsync(Guid oid);
    Task<IList<SubstrateDetail>> GetDetailsAsync(IList<Guid> oids);
    Task<List<SubstrateLibraryResult>> GetByFolderAsync(Guid folderOid, CancellationToken ct = default);
}
