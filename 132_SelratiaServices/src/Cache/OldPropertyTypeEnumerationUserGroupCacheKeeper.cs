/*
 * Keeper for OldPropertyTypeEnumerationUserGroupCache's Guid-keyed entries, adding no members to
 * CacheKeeper.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.CustomProperties;

namespace Selratia.Services.Cache;

public class OldPropertyTypeEnumerationUserGroupCacheKeeper : CacheKeeper<Guid, PropertyEnumerationGroups>, IOldPropertyTypeEnumerationUserGroupCacheKeeper, ICacheKeeper
{
}
