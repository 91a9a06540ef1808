/*
 * Substrate advanced search in two async steps: create the SubstrateAdvancedSearchModel, then
 * convert it into an AdvancedSearchTuple, each with an optional token.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISpecificSubstrateAdvancedSearchBizService
{
    Task<AdvancedSearchTuple> CreateFilterAndConfigurationsAsync(SubstrateAdvancedSearchModel model, CancellationToken ct = default);
    Task<SubstrateAdvancedSearchModel> CreateSubstrateAdvancedSearchModelAsync(CancellationToken ct = default);
}
