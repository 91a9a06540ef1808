/*
 * Binds CacheKeeper to string IDs and single property type models for PropertyTypeCache.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache
{
    public class PropertyTypeCacheKeeper : CacheKeeper<string, CustomPropertyTypeReadOnlyModel>, IPropertyTypeCacheKeeper { }
}
