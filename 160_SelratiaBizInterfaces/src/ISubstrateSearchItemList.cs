/*
 * Declares a search for substrates by name, ID and life-cycle status. The results come as an
 * IEnumerable of hits, and the dataset and its properties row are exposed as well.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{
    public interface ISubstrateSearchItemList
    {
        SubstrateSearchDS SubstrateSearchDS { get; }
        SubstrateSearchDS.PropertiesRow PropertiesRow { get; }
        void Search();
        void Search(bool appendWildcardsToName);
        string NameFilter { get; set; }
        string IDFilter { get; set; }
        SampleLifeCycleStatus SampleLifeCycleStatusFilter { get; set; }
        IEnumerable<ISubstrateSearchItem> SearchResult { get; }
    }
}
