/*
 * Single post-processing entry point: it receives the results as a mutable IList together with
 * filter, configuration and post-processing settings, and returns nothing.
 */
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISearchPostProcessingService
{
    void PostProcess(IList<Search.SearchResult> searchResults, Search.SearchFilter searchFilter, Search.SearchConfiguration searchConfiguration,
        Search.SearchPostProcessingConfiguration searchPostProcessingConfiguration, bool isQuickSearch, CancellationToken cancellationToken);
}
