/*
 * Runs a list of search post-processing steps over a result list in order and times the pass in
 * debug logs. Each step's Process call receives the same list, filter, configurations,
 * quick-search flag and token, so changes one step makes to the results are seen by the next.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Selratia.Biz.SearchBizServices;

public class SelratiaSearchPostProcessingService : ISearchPostProcessingService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly List<ISearchPostProcessingStep> processingSteps = [];

    public SelratiaSearchPostProcessingService(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
        Init();
    }

    private void Init()
    {

    }

    /// <inheritdoc />
    public  void PostProcess(IList<SearchResult> searchResults,
        SearchFilter searchFilter, SearchConfiguration searchConfiguration, 
        SearchPostProcessingConfiguration searchPostProcessingConfiguration, 
        bool isQuickSearch, CancellationToken cancellationToken)
    {
        // Only the result list is checked. The other arguments are passed on to the steps
        // unchecked.
        if (searchResults == null)
            throw new ArgumentNullException(nameof(searchResults));

        var start = DateTime.UtcNow;

        logger.DebugFormat("Starting search post-processing at '{0}'", start);

        try
        {
            // An exception from a step is logged and stops the remaining steps, but it never
            // reaches the caller.
            foreach (var step in processingSteps)
            {
                step.Process(searchResults, searchFilter, searchConfiguration, searchPostProcessingConfiguration, isQuickSearch, cancellationToken);
            }
        }
        catch (Exception e)
        {
            logger.Error(e);
        }
        

        var end = DateTime.UtcNow;

        // The duration is the difference between the UTC start and end times, and it is logged
        // even when a step failed.
        logger.DebugFormat("Search post-processing finished at '{0}' and it took '{1}'.", end, end - start);
    }
}
