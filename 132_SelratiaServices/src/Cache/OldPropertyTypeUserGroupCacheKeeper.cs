/*
 * Binds the generic CacheKeeper to string keys and user group sets for the old user group cache.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.CustomProperties;

namespace Selratia.Services.Cache
{
    public class OldPropertyTypeUserGroupCacheKeeper : CacheKeeper<string, PropertyTypeUserGroups>, IOldPropertyTypeUserGroupCacheKeeper { }
}
