/*
 * Declares a substrate search hit typed to SubstrateSearchDS result rows, which gives the
 * substrate.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface ISubstrateSearchItem : ISearchItem<SubstrateSearchDS.SearchResultRow>
    {
        ISubstrate Substrate { get; }
    }
}
