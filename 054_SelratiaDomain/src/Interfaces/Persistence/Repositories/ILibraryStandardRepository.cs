using Selratia.Domain.DbModelFragments.Standards;
using Selratia.Domain.DbModelFragments.Folder;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Reads standard summaries for one library folder in the library view.
/// </summary>
public interface ILibraryStandardRepository
{
    /// <summary>
    /// Returns summary rows for all standards belonging to the supplied folder.
    /// </summary>
    Task<IReadOnlyCollection<LibraryStandardDto>> GetStandardsByFolderAsync(Guid folderOid,
        CancellationToken ct = default);
}
