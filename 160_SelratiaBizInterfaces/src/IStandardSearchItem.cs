/*
 * Declares a standard search hit typed to StandardSearchDS result rows, which gives the standard.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IStandardSearchItem : ISearchItem<StandardSearchDS.SearchResultRow>
    {
        IStandard Standard { get; }
    }
}
