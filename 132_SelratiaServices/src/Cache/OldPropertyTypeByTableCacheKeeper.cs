/*
 * Keeper for OldPropertyTypeByTableCache's byte-keyed table map, adding no members to CacheKeeper.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class OldPropertyTypeByTableCacheKeeper : CacheKeeper<byte, IReadOnlyDictionary<string, Dictionary<string, PropertyType>>>, IOldPropertyTypeByTableCacheKeeper;
