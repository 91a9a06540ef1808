using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

using System;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Used to load search results/
    /// </summary>
    internal class StandardSearchItemImpl : IStandardSearchItem
    {
        /// <summary>
        /// Stored from the constructor but never read in this class.
        /// </summary>
        private StandardSearchDS standardSearchDs;
        private readonly StandardSearchDS.SearchResultRow searchResultRow;

        public StandardSearchItemImpl(StandardSearchDS standardSearchDs, StandardSearchDS.SearchResultRow searchResultRow)
        {
            this.standardSearchDs = standardSearchDs;
            this.searchResultRow = searchResultRow;
        }


        #region IStandardSearchItem Members
        /// <summary>
        /// Loads the full standard through the factory by OID on every access, so repeated reads
        /// may each go to the store.
        /// </summary>
        public IStandard Standard => ColibriBusinessObjectFactory.GetStandard(OID);

        public Guid OID => SearchResultRow.Sample_OID;

        /// <summary>
        /// Search results carry no ordering position, so the sequence is always -1.
        /// </summary>
        public int Sequence => -1;

        public StandardSearchDS.SearchResultRow SearchResultRow => searchResultRow;
        #endregion

    }
}
