/*
 * Declares an asynchronous lookup of a ColorantSet by oid that may return null.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IColorantSetCacheBase
{
    Task<ColorantSet?> GetColorantSetByOidAsync(Guid colorantSetOid, CancellationToken ct);
}
