using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using System.Threading;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface IExternalStandardApi
{
    /// <summary>
    /// Gets a list of standards with the appropriate oid's and parses it into an IList of standard details
    /// </summary>
    /// <returns>A List of standard detail dto's </returns>
    Task<IList<StandardDetailDto>> GetDetailsListAsync(IList<Guid> oids);
    
    /// <summary>
    /// Every null filter is left out of the search; pageSize and pageNumber set which slice of
    /// matches is returned.
    /// </summary>
    Task<List<StandardSearchResultDto>> SearchAsync(
        string? name,
        string? id,
        LifeCycleStatusEnum? status,
        Guid? folderOid,
        Guid? substrateOid,
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00,
        DateTime? creationDateStart,
        DateTime? creationDateEnd,
        DateTime? modificationDateStart,
        DateTime? modificationDateEnd,
        string? customProperties,
        int pageSize,
        int pageNumber);
    
    /// <summary>
    /// The token lets the caller cancel a slow folder listing.
    /// </summary>
    Task<List<StandardLibraryResultDto>> GetByFolderAsync(Guid folderOid, CancellationToken ct);
}
