/*
 * Presents one row of a brand search result as IBrandSearchItem, reading name and ID with empty
 * strings for null columns. Brand builds a new BrandImpl from the row's OID on every read, so each
 * call queries the data layer again and returns a separate object.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
    public class BrandSearchItemImpl : IBrandSearchItem
    {
        private readonly BrandSearchDS.SearchResultRow searchResultRow;

        public BrandSearchItemImpl(BrandSearchDS.SearchResultRow searchResultRow)
        {
            this.searchResultRow = searchResultRow;
        }

        #region IBrandSearchItem Members

        public IBrand Brand
        {
            get { return new BrandImpl(OID); }
        }

        public string Name
        {
            get { return SearchResultRow.IsNameNull() ? "" : SearchResultRow.Name; }
        }

        public string ID
        {
            get { return SearchResultRow.IsIDNull() ? "" : SearchResultRow.ID; }
        }

        public Guid OID
        {
            get { return SearchResultRow.Brand_OID; }
        }

        public int Sequence
        {
            // Fixed at -1 for every item.
            get { return -1; }
        }

        #endregion

        #region ISearchItem<SearchResultRow> Members

        public BrandSearchDS.SearchResultRow SearchResultRow
        {
            get { return searchResultRow; }
        }

        #endregion
    }
}
