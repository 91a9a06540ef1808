namespace Selratia.Services.Cache;

using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Services;


/// <summary>
/// Storage for SelratiaUserGroupCache; it adds nothing to its base.
/// </summary>
public class SelratiaUserGroupCacheKeeper : CacheKeeper<Guid, ColibriUserGroup>, IColibriUserGroupCacheKeeper
{
}
