/*
 * Wraps one row of a master-standard search result so callers can read the sample OID and get the
 * full master standard for it.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using static Selratia.Domain.Constants.SampleLifeCycleStatus;

using System;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Used to load search results/
    /// </summary>
    internal class MasterStandardSearchItemImpl : IMasterStandardSearchItem, ISearchItem<MasterStandardSearchDS.SearchResultRow>
    {
        private MasterStandardSearchDS masterStandardSearchDs;
        private readonly MasterStandardSearchDS.SearchResultRow searchResultRow;

        public MasterStandardSearchItemImpl(MasterStandardSearchDS masterStandardSearchDs, MasterStandardSearchDS.SearchResultRow searchResultRow)
        {
            this.masterStandardSearchDs = masterStandardSearchDs;
            this.searchResultRow = searchResultRow;

        }


        #region IMasterStandardItem Members
        /// <summary>
        /// Calls the factory on every access, keyed by the row's Sample_OID.
        /// </summary>
        public IMasterStandard MasterStandard => ColibriBusinessObjectFactory.GetMasterStandard(OID);

        /// <summary>
        /// Read from the wrapped row on each access, so it follows any change made to that row.
        /// </summary>
        public Guid OID => SearchResultRow.Sample_OID;

        /// <summary>
        /// Fixed at -1 for every item, whatever the row holds.
        /// </summary>
        public int Sequence => -1;

        public MasterStandardSearchDS.SearchResultRow SearchResultRow => searchResultRow;
        #endregion

    }
}
