/*
 * Returns custom property type read-only models in a dictionary keyed by string id.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Domain.Interfaces.Services;

public interface IPropertyTypeByIdCache
{
    Task<IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>> GetPropertyTypesAsync(CancellationToken ct);
}
