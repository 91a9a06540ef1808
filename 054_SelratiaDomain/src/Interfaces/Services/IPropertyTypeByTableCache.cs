/*
 * Groups custom property types by CustomPropertyEntityTypeEnum, each group being a dictionary with
 * string keys.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Domain.Interfaces.Services;

public interface IPropertyTypeByTableCache
{
    Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> GetPropertyTypesByTableNameAsync(CancellationToken cancellationToken);
}
