/*
 * Keeps the filter criteria and the results of a dependent-standard search in one lazily created
 * typed dataset. The filter properties read and write the single Properties row, where a null
 * column means that filter is off: setters turn blank strings, zero numbers, an Undefined status
 * and false into null, and getters turn null back into those values. Search hands the dataset to
 * the persistence manager, which fills the SearchResult table, then prunes and adjusts those rows
 * in place. SearchResult wraps the remaining rows as item objects on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;


namespace Selratia.BusinessObject
{
    class DependentStandardSearchItemListImpl : IDependentStandardSearchItemList
    {
        /// <summary>
        /// Every member reaches this field through the DependentStandardSearchDS property, so the
        /// Properties row exists before any filter is read or set.
        /// </summary>
        private DependentStandardSearchDS dependentStandardSearchDS;

        public DependentStandardSearchDS DependentStandardSearchDS
        {
            get
            {
                if (dependentStandardSearchDS == null)
                {
                    dependentStandardSearchDS = new DependentStandardSearchDS();
                    // The values passed here only fill AddPropertiesRow's parameters; the filter
                    // columns listed below are set to null right after, so a new search starts
                    // with those filters off.
                    dependentStandardSearchDS.Properties.AddPropertiesRow((short) 1, "", "", 3, "", "", 0, 0, 0, 0, 0,
                                                                          SampleLifeCycleStatus.
                                                                              Undefined.Code, 0, "", "", false);
                    DependentStandardSearchDS.PropertiesRow row = dependentStandardSearchDS.Properties[0];
                    row.SetaNull();
                    row.SetbNull();
                    row.SetBrandIDNull();
                    row.SetBrandNameNull();
                    row.SetCNull();
                    row.SetDeltaNull();
                    row.SethNull();
                    row.SetLNull();
                    row.SetStandardIDNull();
                    row.SetStandardNameNull();
                    row.SetStatusNull();
                    row.SetPartnerNameNull();
                    row.SetSubstrateNameNull();
                    row.SetExcludeDependentStandardsNull();
                }

                return dependentStandardSearchDS;
            }
        }

        /// <summary>
        /// Index 0 is the row added by the lazy initializer, and no code here adds another.
        /// </summary>
        public DependentStandardSearchDS.PropertiesRow PropertiesRow
        {
            get { return DependentStandardSearchDS.Properties[0]; }
        }

        public void Search()
        {
            Search(true);
        }

        public void Search(bool appendWildcardsToName)
        {
            SelratiaPersistenceManager.Instance.Search(DependentStandardSearchDS, appendWildcardsToName);


            // Remove archived or historized samples from search results
            for (int i = DependentStandardSearchDS.SearchResult.Rows.Count - 1; i >= 0; i--)
            {
                DependentStandardSearchDS.SearchResultRow searchResult =
                    DependentStandardSearchDS.SearchResult[i];
                // Archived and historized rows are dropped only when no status filter is set; with
                // a status filter every row the search returned is kept.
                if (!searchResult.IsStatusNull() && DependentStandardSearchDS.Properties[0].IsStatusNull())
                {
                    if (searchResult.Status == SampleLifeCycleStatus.Archived.Code ||
                        searchResult.Status == SampleLifeCycleStatus.Historized.Code)
                    {
                        searchResult.Delete();
                        // A deleted row can no longer be read, so the master-standard step below
                        // must be skipped for it.
                        continue;
                    }
                }
                // For a row with no master standard the ID moves to MasterStandardID and ID is
                // emptied, e.g. ID "X1" becomes MasterStandardID "X1" and ID ""; a null ID gives
                // an empty MasterStandardID.
                if (searchResult.IsMasterStandard_OIDNull())
                {
                    searchResult.MasterStandardID = searchResult.IsIDNull() ? "" : searchResult.ID;
                    searchResult.ID = "";
                }
            }
            // Commits the deletions and ID edits, so the table holds only the kept rows, all in
            // the unchanged state.
            DependentStandardSearchDS.AcceptChanges();
        }

        /// <summary>
        /// Reads "" when off; the setter treats null or whitespace-only text as off and stores any
        /// other text untrimmed, e.g. " ab " is kept with its spaces.
        /// </summary>
        public string NameFilter
        {
            get
            {
                if (!PropertiesRow.IsStandardNameNull())
                {
                    return PropertiesRow.StandardName;
                }

                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    PropertiesRow.SetStandardNameNull();
                }
                else
                {
                    PropertiesRow.StandardName = value;
                }
            }
        }

        /// <summary>
        /// Same null and blank handling as NameFilter, on the StandardID column.
        /// </summary>
        public string IDFilter
        {
            get
            {
                if (!PropertiesRow.IsStandardIDNull())
                {
                    return PropertiesRow.StandardID;
                }

                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    PropertiesRow.SetStandardIDNull();
                }
                else
                {
                    PropertiesRow.StandardID = value;
                }
            }
        }

        /// <summary>
        /// Same null and blank handling as NameFilter, on the BrandName column.
        /// </summary>
        public string BrandNameFilter
        {
            get
            {
                if (!PropertiesRow.IsBrandNameNull())
                {
                    return PropertiesRow.BrandName;
                }
                
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    PropertiesRow.SetBrandNameNull();
                }
                else
                {
                    PropertiesRow.BrandName = value;
                }
            }
        }

        /// <summary>
        /// Same null and blank handling as NameFilter, on the PartnerName column.
        /// </summary>
        public string PartnerNameFilter
        {
            get
            {
                if (!PropertiesRow.IsPartnerNameNull())
                {
                    return PropertiesRow.PartnerName;
                }
                
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    PropertiesRow.SetPartnerNameNull();
                }
                else
                {
                    PropertiesRow.PartnerName = value;
                }
            }
        }

        /// <summary>
        /// Same null and blank handling as NameFilter, on the SubstrateName column.
        /// </summary>
        public string SubstrateNameFilter
        {
            get
            {
                if (!PropertiesRow.IsSubstrateNameNull())
                {
                    return PropertiesRow.SubstrateName;
                }
                
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    PropertiesRow.SetSubstrateNameNull();
                }
                else
                {
                    PropertiesRow.SubstrateName = value;
                }
            }
        }

        /// <summary>
        /// Zero and "filter off" are one state here: setting 0 nulls the column and a null column
        /// reads back as 0.
        /// </summary>
        public double L
        {
            get
            {
                if (!PropertiesRow.IsLNull())
                {
                    return PropertiesRow.L;
                }
                
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    PropertiesRow.SetLNull();
                }
                else
                {
                    PropertiesRow.L = value;
                }
            }
        }

        /// <summary>
        /// Same zero-means-off mapping as L, on the a column.
        /// </summary>
        public double a
        {
            get
            {
                if (!PropertiesRow.IsaNull())
                {
                    return PropertiesRow.a;
                }
                
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    PropertiesRow.SetaNull();
                }
                else
                {
                    PropertiesRow.a = value;
                }
            }
        }

        /// <summary>
        /// Same zero-means-off mapping as L, on the b column.
        /// </summary>
        public double b
        {
            get
            {
                if (!PropertiesRow.IsbNull())
                {
                    return PropertiesRow.b;
                }
                
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    PropertiesRow.SetbNull();
                }
                else
                {
                    PropertiesRow.b = value;
                }
            }
        }

        /// <summary>
        /// Same zero-means-off mapping as L, on the C column.
        /// </summary>
        public double C
        {
            get
            {
                if (!PropertiesRow.IsCNull())
                {
                    return PropertiesRow.C;
                }
                
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    PropertiesRow.SetCNull();
                }
                else
                {
                    PropertiesRow.C = value;
                }
            }
        }

        /// <summary>
        /// Same zero-means-off mapping as L, on the h column.
        /// </summary>
        public double h
        {
            get
            {
                if (!PropertiesRow.IshNull())
                {
                    return PropertiesRow.h;
                }
                
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    PropertiesRow.SethNull();
                }
                else
                {
                    PropertiesRow.h = value;
                }
            }
        }

        /// <summary>
        /// Same zero-means-off mapping as L, on the Delta column.
        /// </summary>
        public double Delta
        {
            get
            {
                if (!PropertiesRow.IsDeltaNull())
                {
                    return PropertiesRow.Delta;
                }
                
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    PropertiesRow.SetDeltaNull();
                }
                else
                {
                    PropertiesRow.Delta = value;
                }
            }
        }

        /// <summary>
        /// Null and Undefined both turn the filter off; a stored code is turned back into a status
        /// through GetStatus, and setting this filter also stops Search and SearchResult from
        /// hiding archived and historized rows.
        /// </summary>
        public SampleLifeCycleStatus SampleLifeCycleStatusFilter
        {
            get
            {
                if (!PropertiesRow.IsStatusNull())
                {
                    return SampleLifeCycleStatus.GetStatus(PropertiesRow.Status);
                }

                return SampleLifeCycleStatus.Undefined;
            }
            set
            {
                if (value == null || value == SampleLifeCycleStatus.Undefined)
                {
                    PropertiesRow.SetStatusNull();
                }
                else
                {
                    PropertiesRow.Status = value.Code;
                }
            }
        }

        /// <summary>
        /// Only true is stored; false nulls the column, and the getter reads null as false.
        /// </summary>
        public bool ExcludeDependentStandards
        {
            get
            {
                if (!PropertiesRow.IsExcludeDependentStandardsNull() && PropertiesRow.ExcludeDependentStandards)
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    PropertiesRow.ExcludeDependentStandards = true;
                }
                else
                {
                    PropertiesRow.SetExcludeDependentStandardsNull();
                }
                
            }
        }

        public IEnumerator<IDependentStandardSearchItem> SearchResultEnum
        {
            // Enumerates a new list that SearchResult builds at the moment of the call.
            get { return SearchResult.GetEnumerator(); }
        }

        /// <summary>
        /// Builds a new list of wrappers on every access and again skips archived and historized
        /// rows unless a status filter is set.
        /// </summary>
        public IList<IDependentStandardSearchItem> SearchResult
        {
            get
            {
                List<IDependentStandardSearchItem> list = new List<IDependentStandardSearchItem>();

                foreach (DependentStandardSearchDS.SearchResultRow searchResultRow in DependentStandardSearchDS.SearchResult)
                {
                    // With no status filter, a row with status Archived or Historized is skipped
                    // while a row with a null status is kept; once a status filter is set every
                    // row is wrapped.
                    if (!PropertiesRow.IsStatusNull() || searchResultRow.IsStatusNull() || 
                        !(searchResultRow.Status == SampleLifeCycleStatus.Archived.Code || searchResultRow.Status == SampleLifeCycleStatus.Historized.Code))
                    {
                        // Each wrapper gets the shared dataset and the row itself, not a copy.
                        IDependentStandardSearchItem item = new DependentStandardSearchItemImpl(DependentStandardSearchDS, searchResultRow);
                        list.Add(item);
                    }                    
                }

                return list;
            }
        }
    }
}
