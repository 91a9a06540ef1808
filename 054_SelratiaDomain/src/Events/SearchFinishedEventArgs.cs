/*
 * Delivers the results of a finished search together with the GenericSearchType and
 * DeltaESearchType used, all set once. The result list kept is the instance passed in.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Search;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Events
{
    public class SearchFinishedEventArgs : EventArgs
    {
        public SearchFinishedEventArgs(IList<SearchResult> searchResults, GenericSearchType searchType, DeltaESearchType deltaESearchType)
        {
            SearchResults = searchResults;
            SearchType = searchType;
            DeltaESearchType = deltaESearchType;
        }

        public IList<SearchResult> SearchResults { get; }
        public GenericSearchType SearchType { get; }
        public DeltaESearchType DeltaESearchType { get; }
    }
}
