/*
 * Binds CacheKeeper to the byte key and ID-to-model dictionary used by PropertyTypeByIdCache.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace Selratia.Services.Cache
{
    public class PropertyTypeByIdCacheKeeper : CacheKeeper<byte, IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>>, IPropertyTypeByIdCacheKeeper { }
}
