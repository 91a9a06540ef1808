using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.Search;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;


/// <summary>
/// Reads color quality summaries for the library view. The paged methods return one page, chosen by
/// page size and page number, sorted by the given key and direction.
/// </summary>
public interface ILibraryColorQualityRepository
{
    /// <summary>
    /// Gets a summary for each <see cref="IComplexLibraryColorQualityJob"/> in a given library folder.
    /// </summary>
    Task<IReadOnlyCollection<LibraryColorQualityDto>> GetColorQualityByFolderAsync(Guid folderOid,
        CancellationToken ct = default);

    /// <summary>
    /// Gets a summary for each <see cref="Colibri.Domain.DbEntities.ColorQualityAggregate.JobTemplateBase"/> by Name in a given library folder.
    /// </summary>
    Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> GetColorQualityTemplatesByNameContainsAsync(
        string searchTerm,
        int pageSize,
        int pageNumber,
        ColorQualitySortingKeyEnum sortKey,
        SortingDirectionEnum sortDirection,
        CancellationToken ct = default);

    /// <summary>
    /// Method for performing search in colorquality jobts.
    /// </summary>
    Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> SearchColorQualityJobsAsync(LibraryColorQualitySearch libraryColorQualitySearch, CancellationToken ct = default);
}
