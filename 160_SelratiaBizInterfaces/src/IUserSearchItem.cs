/*
 * Declares a user search hit typed to ColibriUserSearchDS result rows, which gives the user, the
 * name and the partner name.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

namespace Selratia.Biz.Interfaces
{
    public interface IUserSearchItem : ISearchItem<ColibriUserSearchDS.SearchResultRow>
    {
        IUser User { get; }
        string Name { get; }
        string PartnerName { get; }
    }
}
