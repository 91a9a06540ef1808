/*
 * One post-processing step, with the same parameter list as
 * ISearchPostProcessingService.PostProcess, so a service can pass its arguments through to each
 * step unchanged.
 */
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISearchPostProcessingStep
{
    void Process(IList<Search.SearchResult> searchResults,
                 Search.SearchFilter searchFilter,
                 Search.SearchConfiguration searchConfiguration,
                 Search.SearchPostProcessingConfiguration searchPostProcessingConfiguration,
                 bool isQuickSearch,
                 CancellationToken cancellationToken);
}
