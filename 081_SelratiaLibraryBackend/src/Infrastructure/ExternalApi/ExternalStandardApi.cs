/*
 * Implements IExternalStandardApi on top of StandardSearchFacade. Detail and folder lookups return
 * the facade's task directly. A search passes every filter on by name, including the raw custom
 * property text.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Adapters.Facades;

namespace Selratia.Library.Backend.Infrastructure.ExternalApi;

public class ExternalStandardApi(StandardSearchFacade standardSearchFacade) : IExternalStandardApi
{
    /// <summary>
    /// Returning the facade task without awaiting it means any exception surfaces when the caller
    /// awaits the task.
    /// </summary>
    public Task<IList<StandardDetailDto>> GetDetailsListAsync(IList<Guid> oids)
    {
        return standardSearchFacade.GetDetailsAsync(oids);
    }

    /// <summary>
    /// The arguments are named, so the long run of same-typed nullable doubles and dates cannot be
    /// swapped by position. The customProperties text reaches the facade as customPropertyString.
    /// </summary>
    public async Task<List<StandardSearchResultDto>> SearchAsync(string? name, string? id, LifeCycleStatusEnum? status, Guid? folderOid, Guid? substrateOid, double? cieL, double? cieA, double? cieB, double? deltaE, double? deltaE00, DateTime? creationDateStart,
        DateTime? creationDateEnd, DateTime? modificationDateStart, DateTime? modificationDateEnd, string? customProperties, int pageSize, int pageNumber)
    {
        return await standardSearchFacade.SearchAsync(
            name: name,
            id: id,
            status: status,
            folderOid: folderOid,
            substrateOid: substrateOid,
            cieL: cieL,
            cieA: cieA,
            cieB: cieB,
            deltaE: deltaE,
            deltaE00: deltaE00,
            creationDateStart: creationDateStart,
            creationDateEnd: creationDateEnd,
            modificationDateStart: modificationDateStart,
            modificationDateEnd: modificationDateEnd,
            customPropertyString: customProperties,
            pageSize: pageSize,
            pageNumber: pageNumber
        );
    }

    /// <summary>
    /// The cancellation token is passed through, so the caller can cancel the folder query.
    /// </summary>
    public Task<List<StandardLibraryResultDto>> GetByFolderAsync(Guid folderOid, CancellationToken ct)
    {
        return standardSearchFacade.GetByFolderAsync(folderOid, ct);
    }
}
