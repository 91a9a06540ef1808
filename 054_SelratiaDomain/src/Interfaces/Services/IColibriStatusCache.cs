/*
 * Declares an asynchronous Status cache with a lookup by oid that may return null, a read-only
 * listing of all items, and clearing.
 */
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriStatusCache
{
    Task<Status?> GetAsync(Guid oid, CancellationToken ct);

    Task<IReadOnlyCollection<Status>> GetAllColibriStatusItemsAsync(
        CancellationToken ct);

    Task ClearCacheAsync(CancellationToken ct = default);
}
