/*
 * Declares async reads of standards: a paged search, detail lookup for one id or a list of ids,
 * and listing the standards in a folder. Only the folder listing accepts a cancellation token,
 * which defaults to none.
 */
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister;
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;
using Selratia.Library.Backend.Infrastructure.Persister.Models;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IStandardSearchRepository
{
    Task<PagedList<StandardSearchResult>> SearchStandardsAsync(StandardSearchParameters standardSearchParameters);
    Task<StandardDetail> GetDetailsAsync(Guid oid);
    Task<IList<StandardDetail>> GetDetailsAsync(IList<Guid> oids);
    Task<List<StandardLibraryResult>> GetByFolderAsync(Guid folderOid, CancellationToken ct = default);
}
