/*
 * Declares an asynchronous ColibriUserGroup cache with a lookup by oid that may return null and a
 * read-only listing of all groups.
 */
using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriUserGroupCache
{
    Task<ColibriUserGroup?> GetAsync(Guid oid, CancellationToken ct);

    Task<IReadOnlyCollection<ColibriUserGroup>> GetAllColibriUserGroupsAsync(
        CancellationToken ct);
}
