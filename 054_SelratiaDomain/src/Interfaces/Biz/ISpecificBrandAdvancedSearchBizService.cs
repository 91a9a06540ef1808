/*
 * Turns a BrandAdvancedSearchModel into an AdvancedSearchTuple; the model can be obtained from
 * CreateBrandAdvancedSearchModelAsync, and both calls take an optional token.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISpecificBrandAdvancedSearchBizService
{
    Task<AdvancedSearchTuple> CreateFilterAndConfigurationsAsync(BrandAdvancedSearchModel model, CancellationToken ct = default);
    Task<BrandAdvancedSearchModel> CreateBrandAdvancedSearchModelAsync(CancellationToken ct = default);
}
