/*
 * Asynchronous universal search: paged and filtered listing, re-creating or removing the
 * custom-property virtual columns and indexes of a table, and issuing new integer ids.
 */
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Resources.Request;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IUniversalSearchRepository
{
    Task<IList<UniversalSearch>> FindAllPagedFilteredAsync(int pageSize, int pageNumber, SearchFilter searchFilter, CancellationToken ct = default);
    Task ReCreateCustomPropertyIndexAsync(string tableName, string propertyTypeId, CancellationToken ct = default);
    Task RemoveCustomPropertyVirtualColumnAndIndexAsync(string tableName, CancellationToken ct = default);
    Task<int> GetNewIdAsync(CancellationToken ct = default);
}
