/*
 * Declares an asynchronous text search of the enumeration values of one property type that returns
 * at most maxResults entries and can be cancelled.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Biz;

public interface ICustomPropertyEnumBizService
{
    Task<IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel>> SearchLookupEnumValuesAsync(string propertyTypeId,
        string propertyEnumerationSearchText, int maxResults, CancellationToken ct);
}
