using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.DbModelFragments.Folder;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Repository abstraction for Color Quality jobs residing in the Library tree.
/// Responsible for mapping persistance objects into light-weight DTOs.
/// </summary>
public interface ILibraryQcJobRepository
{
    /// <summary>
    /// Gets a summary for each <see cref="BaseColorQualityJob"/> in a given library folder.
    /// </summary>
    Task<IReadOnlyCollection<LibraryQcJobDto>> GetQcJobsByFolderAsync(Guid folderOid,
        CancellationToken ct = default);
}
