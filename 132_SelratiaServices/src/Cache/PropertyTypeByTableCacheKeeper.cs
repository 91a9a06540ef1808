/*
 * Binds CacheKeeper to the byte key and entity-grouped dictionary used by
 * PropertyTypeByTableCache, giving it its own injectable type.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace Selratia.Services.Cache
{
    public class PropertyTypeByTableCacheKeeper : CacheKeeper<byte, IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>>, IPropertyTypeByTableCacheKeeper { }
}
