/*
 * Keeper for OldPropertyTypeCache's string-keyed entries, adding no members to CacheKeeper.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class OldPropertyTypeCacheKeeper : CacheKeeper<string, PropertyType>, IOldPropertyTypeCacheKeeper, ICacheKeeper
{
}
