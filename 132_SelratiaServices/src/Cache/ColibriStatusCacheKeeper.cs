/*
 * Empty keeper type holding status rows by OID and their timestamps.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class ColibriStatusCacheKeeper : CacheKeeper<Guid, Status>, IColibriStatusCacheKeeper
{
}
