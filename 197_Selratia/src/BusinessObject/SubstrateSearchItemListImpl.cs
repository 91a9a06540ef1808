/*
 * Keeps the filters for a substrate search in one Properties row of a lazily created
 * SubstrateSearchDS, runs the search through the persistence manager, and exposes the results as
 * SubstrateSearchItemImpl wrappers. Blank text and SampleLifeCycleStatus.Undefined clear the
 * matching column, so a null column means that filter is off. Search drops archived and historized
 * results when no status filter is set; SearchResult reflects the rows left after the most recent
 * Search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using SubstrateSearchDS = Selratia.Biz.Datasets.SubstrateSearchDS;

namespace Selratia.BusinessObject
{
    internal class SubstrateSearchItemListImpl: ISubstrateSearchItemList
    {
        private SubstrateSearchDS? substrateSearchDs;

        public SubstrateSearchDS SubstrateSearchDS
        {
            get
            {
                // Created on first access with its single Properties row (key 1); ID, Name and
                // Status are reset to null so a new list starts unfiltered.
                if(substrateSearchDs == null)
                {
                    substrateSearchDs = new Selratia.Biz.Datasets.SubstrateSearchDS();
                    substrateSearchDs.Properties.AddPropertiesRow(1, "", "", SampleLifeCycleStatus.Undefined.Code);
                    substrateSearchDs.Properties[0].SetIDNull();
                    substrateSearchDs.Properties[0].SetNameNull();
                    substrateSearchDs.Properties[0].SetStatusNull();
                }
                return substrateSearchDs;
            }
        }

        public SubstrateSearchDS.PropertiesRow PropertiesRow => SubstrateSearchDS.Properties[0];

        public void Search()
        {
            Search(true);
        }

        public void Search(bool appendWildcardsToName)
        {
            BusinessLayer.SelratiaPersistenceManager.Instance.Search(SubstrateSearchDS, appendWildcardsToName);

            // Records whether any row was deleted so AcceptChanges runs only when there is
            // something to commit.
            bool removed = false;
            // Walks backward so indexes of rows not yet visited stay valid if Delete removes a row
            // outright.
            for(int i = SubstrateSearchDS.SearchResult.Rows.Count - 1; i >= 0; i--)
            {
                SubstrateSearchDS.SearchResultRow row = SubstrateSearchDS.SearchResult[i];
                // Rows are dropped only while the status filter is off; with a status filter set,
                // every returned row stays, and rows without a status are always kept.
                if((!row.IsStatusNull()) && (SubstrateSearchDS.Properties[0].IsStatusNull()))
                {
                    if((row.Status == SampleLifeCycleStatus.Archived.Code) || (row.Status == SampleLifeCycleStatus.Historized.Code))
                    {
                        row.Delete();
                        removed = true;
                    }
                }
            }

            if(removed)
            {
                SubstrateSearchDS.AcceptChanges();
            }
        }

        public string NameFilter
        {
            get
            {
                if(!PropertiesRow.IsNameNull())
                {
                    return PropertiesRow.Name;
                }

                return "";
            }
            set
            {
                // Null, empty or whitespace-only text clears the name filter; other text is stored
                // as given, untrimmed. IDFilter follows the same rule.
                if((value == null) || (value.Trim().Length == 0))
                {
                    PropertiesRow.SetNameNull();
                    return;
                }

                PropertiesRow.Name = value;
            }
        }

        public string IDFilter
        {
            get
            {
                if(!PropertiesRow.IsIDNull())
                {
                    return PropertiesRow.ID;
                }

                return "";
            }
            set
            {
                if((value == null) || (value.Trim().Length == 0))
                {
                    PropertiesRow.SetIDNull();
                    return;
                }

                PropertiesRow.ID = value;
            }
        }

        public SampleLifeCycleStatus SampleLifeCycleStatusFilter
        {
            get
            {
                if(!PropertiesRow.IsStatusNull())
                {
                    return SampleLifeCycleStatus.GetStatus(PropertiesRow.Status);
                }

                return SampleLifeCycleStatus.Undefined;
            }
            set
            {
                // Null or Undefined clears the status filter, which makes Search drop archived and
                // historized rows; any other status is stored by its Code.
                if((value == null) || (value == SampleLifeCycleStatus.Undefined))
                {
                    PropertiesRow.SetStatusNull();
                    return;
                }

                PropertiesRow.Status = value.Code;
            }
        }

        /// <summary>
        /// Builds a new list on each read and skips deleted rows, then calls AcceptChanges, so
        /// reading this property also commits any pending changes in the whole dataset.
        /// </summary>
        public IEnumerable<ISubstrateSearchItem> SearchResult
        {
            get
            {
                IList<ISubstrateSearchItem> searchResult = new List<ISubstrateSearchItem>();
                foreach(SubstrateSearchDS.SearchResultRow itemRow in SubstrateSearchDS.SearchResult)
                {
                    if(itemRow.RowState != DataRowState.Deleted)
                    {
                        searchResult.Add(new SubstrateSearchItemImpl(SubstrateSearchDS, itemRow));
                    }
                }

                SubstrateSearchDS.AcceptChanges();

                return searchResult;
            }
        }
    }
}
