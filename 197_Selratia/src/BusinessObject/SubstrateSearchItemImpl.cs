using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using SubstrateSearchDS = Selratia.Biz.Datasets.SubstrateSearchDS;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Search result entry for one substrate row. It wraps the row and the dataset it belongs to.
    /// </summary>
    internal class SubstrateSearchItemImpl: ISubstrateSearchItem, ISearchItem<SubstrateSearchDS.SearchResultRow>
    {
        private SubstrateSearchDS substrateSearchDs;
        private readonly Selratia.Biz.Datasets.SubstrateSearchDS.SearchResultRow searchResultRow;

        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <param name="substrateSearchDs">SubstrateSearchDS</param>
        /// <param name="searchResultRow">SearchResultRow</param>
        public SubstrateSearchItemImpl(SubstrateSearchDS substrateSearchDs, SubstrateSearchDS.SearchResultRow searchResultRow)
        {
            this.substrateSearchDs = substrateSearchDs;
            this.searchResultRow = searchResultRow;
        }

        /// <summary>
        /// Gets the ISubstrate
        /// </summary>
        public ISubstrate Substrate => ColibriBusinessObjectFactory.GetSubstrate(OID);

        /// <summary>
        /// Gets the OID
        /// </summary>
        public Guid OID => searchResultRow.Sample_OID;

        /// <summary>
        /// Gets the sequence
        /// </summary>
        /// <returns>Always -1</returns>
        public int Sequence => -1;

        /// <summary>
        /// Gets the search result row
        /// </summary>
        public SubstrateSearchDS.SearchResultRow SearchResultRow => searchResultRow;
    }
}
