/*
 * Presents one row of a dependent-standard search result as a search item: OID is read from the
 * row's Sample_OID column, and DependentStandard loads the full standard from that OID through the
 * business object factory.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
    class DependentStandardSearchItemImpl : IDependentStandardSearchItem
    {
        private DependentStandardSearchDS dependentStandardSearchDS;
        private DependentStandardSearchDS.SearchResultRow searchResultRow;

        public DependentStandardSearchItemImpl(DependentStandardSearchDS dependentStandardSearchDS, DependentStandardSearchDS.SearchResultRow searchResultRow)
        {
            this.dependentStandardSearchDS = dependentStandardSearchDS;
            this.searchResultRow = searchResultRow;
        }

        public IDependentStandard DependentStandard
        {
            // Each read calls the factory again; nothing is kept in this wrapper.
            get { return ColibriBusinessObjectFactory.GetDependentStandard(OID); }
        }

        public Guid OID
        {
            get { return SearchResultRow.Sample_OID; }
        }

        public int Sequence
        {
            // A fixed -1, whatever the row holds.
            get { return -1; }
        }

        /// <summary>
        /// The wrapper keeps the row reference itself, so edits made to the row later are visible
        /// here.
        /// </summary>
        public DependentStandardSearchDS.SearchResultRow SearchResultRow
        {
            get { return searchResultRow; }
        }
    }
}
