/*
 * Builds search custom properties grouped by entity type, either fresh or reinitialized from the
 * values in a given SearchFilter. Both async calls return a dictionary with a read-only collection
 * for each CustomPropertyEntityTypeEnum key.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Search;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISearchBizService
{
    Task<Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>> GetSearchCustomPropertiesAsync(CancellationToken cancellationToken);

    Task<Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>> ReinitializeCustomPropertiesWithGivenValuesAsync(
        SearchFilter searchFilter,
        CancellationToken cancellationToken
    );
}
