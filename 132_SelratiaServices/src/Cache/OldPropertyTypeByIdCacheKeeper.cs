/*
 * Keeper for OldPropertyTypeByIdCache's byte-keyed store, adding no members to CacheKeeper.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class OldPropertyTypeByIdCacheKeeper : CacheKeeper<byte, IReadOnlyDictionary<string, PropertyType>>, IOldPropertyTypeByIdCacheKeeper;
