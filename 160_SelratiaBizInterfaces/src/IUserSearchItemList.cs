/*
 * Declares a search for users by name, display name and partner name filters. Search runs it,
 * optionally appending a wildcard, and GetSearchResult enumerates the hits.
 */
using Selratia.Biz.Datasets;
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{
    public interface IUserSearchItemList
    {
        ColibriUserSearchDS GetColibriUserSearchDS();
        ColibriUserSearchDS.PropertiesRow GetPropertiesRow();
        void Search();
        void Search(bool appendWildcardToName);
        string NameFilter { get; set; }
        string DisplayNameFilter { get; set; }
        string PartnerNameFilter { get; set; }
        IEnumerator<IUserSearchItem> GetSearchResult();
    }
}
