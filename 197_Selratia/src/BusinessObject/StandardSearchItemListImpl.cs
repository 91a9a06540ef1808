/*
 * Keeps the filters for a standards search in one Properties row of a lazily created
 * StandardSearchDS, runs the search through SelratiaPersistenceManager, then prunes and ranks the
 * rows it returns. Each filter property maps a sentinel (blank text, Guid.Empty, 0.0,
 * DateTime.MinValue, SampleLifeCycleStatus.Undefined) to a null column, so a null column means
 * that filter is off. Search should follow the filter setup: it fills SearchResult and
 * DependentSearchResult, drops archived and historized rows unless a status filter is set, then
 * scores rows by colour difference when L, a and b are all set. GetSearchResultEnum wraps the
 * remaining SearchResult rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using StandardSearchDS = Selratia.Biz.Datasets.StandardSearchDS;

namespace Selratia.BusinessObject
{
    internal class StandardSearchItemListImpl: IStandardSearchItemList
    {
        /// <summary>
        /// Created on first use by GetStandardSearchDS; every property and Search read and write
        /// this one dataset, so the filters set beforehand are the ones Search sends.
        /// </summary>
        private StandardSearchDS? standardSearchDs = null;
        /// <summary>
        /// Both shorthands go through the lazy getters, so CalculateDelta never sees a null dataset
        /// or a missing Properties row.
        /// </summary>
        private StandardSearchDS StandardSearch => GetStandardSearchDS();
        private StandardSearchDS.PropertiesRow Properties => GetPropertiesRow();

        public StandardSearchDS GetStandardSearchDS()
        {
            if(standardSearchDs == null)
            {
                standardSearchDs = new Selratia.Biz.Datasets.StandardSearchDS();
                // Adds the single Properties row with key 1 and placeholder values; the calls
                // below reset every filter column to null so a new list starts with no filters.
                // Columns not reset keep the values passed here.
                StandardSearchDS.PropertiesRow properties = standardSearchDs.Properties.AddPropertiesRow(1, "", "", Guid.Empty, 0, 0, 0, SampleLifeCycleStatus.Undefined.Code, 0, Guid.Empty, Guid.Empty, DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow, Guid.Empty, true, true, false);
                properties.SetStandardNameNull();
                properties.SetStandardIDNull();
                properties.SetStart_Folder_OIDNull();
                properties.SetLNull();
                properties.SetaNull();
                properties.SetbNull();
                properties.SetStatusNull();
                properties.SetDeltaNull();
                properties.SetPartner_OIDNull();
                properties.SetSubstrate_OIDNull();
                properties.SetModifiedAfterNull();
                properties.SetModifiedBeforeNull();
                properties.SetCreatedAfterNull();
                properties.SetCreatedBeforeNull();
                properties.SetBrand_OIDNull();
            }

            return standardSearchDs;
        }

        /// <summary>
        /// Returns row 0, the one row added in GetStandardSearchDS; all filter properties read and
        /// write it.
        /// </summary>
        public StandardSearchDS.PropertiesRow GetPropertiesRow()
        {
            return GetStandardSearchDS().Properties[0];
        }

        public void Search()
        {
            // Defaults to appending a wildcard to the name filter; the flag is passed unchanged to
            // the persistence manager.
            Search(true);
        }

        public void Search(bool appendWildcardToName)
        {
            // The persistence manager reads the Properties row and fills the result tables of this
            // same dataset; the pruning below works only on what it returned.
            SelratiaPersistenceManager.Instance.Search(GetStandardSearchDS(), appendWildcardToName);

            // Walks backward so the indexes of rows not yet visited stay valid if Delete removes
            // an Added row outright.
            for(int i = GetStandardSearchDS().DependentSearchResult.Rows.Count - 1; i >= 0; i--)
            {
                StandardSearchDS.DependentSearchResultRow row = GetStandardSearchDS().DependentSearchResult[i];
                // Archived and historized dependents are dropped only when no status filter is
                // set; with a filter such as Archived, those rows stay. Rows without a status are
                // kept.
                if((row.RowState != DataRowState.Deleted) && (!row.IsStatusNull()) && (GetStandardSearchDS().Properties[0].IsStatusNull()))
                {
                    if((row.Status == SampleLifeCycleStatus.Archived.Code) || (row.Status == SampleLifeCycleStatus.Historized.Code))
                    {
                        row.Delete();
                    }
                }
            }

            // Commits the deletions so the rows leave the table before RemoveArchivedHistorized
            // and CalculateDelta walk it.
            GetStandardSearchDS().AcceptChanges();
            // Standards and their dependents are pruned before deltas are computed, so removed
            // rows are never scored.
            RemoveArchivedHistorized();
            CalculateDelta();
        }

        /// <summary>
        /// Runs only when L, a and b are all set. Converts the search colour and each result colour
        /// to LCh, writes the colour difference into the row's Delta column, and removes rows whose
        /// difference is strictly greater than the Delta filter; with no Delta filter, rows are
        /// only scored. Rows missing L, a or b get no Delta and are never removed. Example: with a
        /// Delta filter of 2.0, a row at 2.5 is removed and a row at exactly 2.0 stays.
        /// </summary>
        private void CalculateDelta()
        {
            if(SearchByColor)
            {
                // The search colour is converted once and reused for every row in both result
                // tables.
                IColorCoordLabCh ccSearch = ColorCoordinateCalculator.LabChFromLab(Properties.L, Properties.a, Properties.b);

                // Rows are collected here and removed after the loop because removing from a
                // DataRowCollection while enumerating it throws.
                List<StandardSearchDS.SearchResultRow> removeList = new List<StandardSearchDS.SearchResultRow>();

                foreach(StandardSearchDS.SearchResultRow row in StandardSearch.SearchResult)
                {
                    if((!row.IsLNull()) && (!row.IsaNull()) && (!row.IsbNull()))
                    {
                        IColorCoordLabCh ccSample = ColorCoordinateCalculator.LabChFromLab(row.L, row.a, row.b);
                        IDeltaELabCHResult diff = ColorDifferenceCalculator.DeltaLabCH(ccSearch, ccSample);
                        // The score is stored even for rows removed below, but those rows leave
                        // the table anyway.
                        row.Delta = diff.DeltaE;

                        if((!Properties.IsDeltaNull()) && diff.DeltaE > Properties.Delta)
                        {
                            removeList.Add(row);
                        }
                    }
                }

                List<StandardSearchDS.DependentSearchResultRow> removeListDependent = new List<StandardSearchDS.DependentSearchResultRow>();

                foreach(StandardSearchDS.DependentSearchResultRow row in StandardSearch.DependentSearchResult)
                {
                    if((!row.IsLNull()) && (!row.IsaNull()) && (!row.IsbNull()))
                    {
                        IColorCoordLabCh ccSample = ColorCoordinateCalculator.LabChFromLab(row.L, row.a, row.b);
                        IDeltaELabCHResult diff = ColorDifferenceCalculator.DeltaLabCH(ccSearch, ccSample);
                        row.Delta = diff.DeltaE;

                        if((!Properties.IsDeltaNull()) && diff.DeltaE > Properties.Delta)
                        {
                            removeListDependent.Add(row);
                        }
                    }
                }


                // The two removal lists are built independently, so a dependent within tolerance
                // stays even when its master standard is removed.
                foreach(StandardSearchDS.DependentSearchResultRow row in removeListDependent)
                {
                    standardSearchDs.DependentSearchResult.RemoveDependentSearchResultRow(row);
                }

                foreach(StandardSearchDS.SearchResultRow row in removeList)
                {
                    StandardSearch.SearchResult.RemoveSearchResultRow(row);
                }

                // Commits the removals, then sorts only the default view of SearchResult by
                // ascending difference so the closest colours come first in that view.
                StandardSearch.AcceptChanges();
                StandardSearch.SearchResult.DefaultView.Sort = "Delta ASC";
            }
        }

        /// <summary>
        /// True only when all three of L, a and b are non-null; their setters store 0.0 as null, so
        /// a zero coordinate turns colour search off.
        /// </summary>
        private bool SearchByColor => !Properties.IsLNull() && !Properties.IsaNull() && !Properties.IsbNull();

        /// <summary>
        /// Deletes archived or historized standards, again only when no status filter is set,
        /// together with every dependent row whose Master_Sample_OID equals the standard's
        /// Sample_OID.
        /// </summary>
        private void RemoveArchivedHistorized()
        {
            for(int i = GetStandardSearchDS().SearchResult.Rows.Count - 1; i >= 0; i--)
            {
                StandardSearchDS.SearchResultRow standardRow = GetStandardSearchDS().SearchResult[i];
                if((standardRow.RowState != DataRowState.Deleted) && (!standardRow.IsStatusNull()) && (GetStandardSearchDS().Properties[0].IsStatusNull()))
                {
                    if((standardRow.Status == SampleLifeCycleStatus.Archived.Code) || (standardRow.Status == SampleLifeCycleStatus.Historized.Code))
                    {
                        // dependent standards refering to this one should not be in the list
                        Guid standardOID = standardRow.Sample_OID;
                        for(int d = GetStandardSearchDS().DependentSearchResult.Rows.Count - 1; d >= 0; d--)
                        {
                            StandardSearchDS.DependentSearchResultRow dependentRow = GetStandardSearchDS().DependentSearchResult[d];
                            // Skipping deleted rows is required because reading a column of a
                            // deleted DataRow throws.
                            if((dependentRow.RowState != DataRowState.Deleted) && (dependentRow.Master_Sample_OID == standardOID))
                            {
                                dependentRow.Delete();
                            }
                        }

                        standardRow.Delete();
                    }
                }
            }

            // Commits the standard and dependent deletions together so later enumeration sees
            // neither.
            GetStandardSearchDS().AcceptChanges();
        }

        /// <summary>
        /// A null column reads back as an empty string; writing null, empty or whitespace-only text
        /// clears the filter, and any other text is stored untrimmed, so " red " keeps its spaces.
        /// IDFilter follows the same rule.
        /// </summary>
        public string NameFilter
        {
            get
            {
                if(!GetPropertiesRow().IsStandardNameNull())
                {
                    return GetPropertiesRow().StandardName;
                }

                return "";
            }
            set
            {
                if((value == null) || (value.Trim().Length == 0))
                {
                    GetPropertiesRow().SetStandardNameNull();
                    return;
                }

                GetPropertiesRow().StandardName = value;
            }
        }

        public string IDFilter
        {
            get
            {
                if(!GetPropertiesRow().IsStandardIDNull())
                {
                    return GetPropertiesRow().StandardID;
                }

                return "";
            }
            set
            {
                if((value == null) || (value.Trim().Length == 0))
                {
                    GetPropertiesRow().SetStandardIDNull();
                    return;
                }

                GetPropertiesRow().StandardID = value;
            }
        }

        /// <summary>
        /// Guid.Empty means no filter in both directions: a null column reads as Guid.Empty and
        /// writing Guid.Empty clears the column. Brand, substrate and partner filters behave the
        /// same way.
        /// </summary>
        public Guid StartFolderOidFilter
        {
            get
            {
                if(!GetPropertiesRow().IsStart_Folder_OIDNull())
                {
                    return GetPropertiesRow().Start_Folder_OID;
                }

                return Guid.Empty;
            }
            set
            {
                if(value == Guid.Empty)
                {
                    GetPropertiesRow().SetStart_Folder_OIDNull();
                    return;
                }

                GetPropertiesRow().Start_Folder_OID = value;
            }
        }

        public Guid BrandOidFilter
        {
            get
            {
                StandardSearchDS.PropertiesRow propertiesRow = GetPropertiesRow();
                if(!propertiesRow.IsBrand_OIDNull())
                {
                    return propertiesRow.Brand_OID;
                }

                return Guid.Empty;
            }
            set
            {
                StandardSearchDS.PropertiesRow propertiesRow = GetPropertiesRow();
                if(value == Guid.Empty)
                {
                    propertiesRow.SetBrand_OIDNull();
                    return;
                }

                propertiesRow.Brand_OID = value;
            }
        }

        /// <summary>
        /// A null column reads as 0.0 and writing 0.0 clears it, so an exact zero cannot be a
        /// search value; a, b and Delta follow the same rule.
        /// </summary>
        public double L
        {
            get
            {
                if(!GetPropertiesRow().IsLNull())
                {
                    return GetPropertiesRow().L;
                }

                return 0.0;
            }
            set
            {
                if(value == 0.0)
                {
                    GetPropertiesRow().SetLNull();
                    return;
                }

                GetPropertiesRow().L = value;
            }
        }

        public double a
        {
            get
            {
                if(!GetPropertiesRow().IsaNull())
                {
                    return GetPropertiesRow().a;
                }

                return 0.0;
            }
            set
            {
                if(value == 0.0)
                {
                    GetPropertiesRow().SetaNull();
                    return;
                }

                GetPropertiesRow().a = value;
            }
        }

        public double b
        {
            get
            {
                if(!GetPropertiesRow().IsbNull())
                {
                    return GetPropertiesRow().b;
                }

                return 0.0;
            }
            set
            {
                if(value == 0.0)
                {
                    GetPropertiesRow().SetbNull();
                    return;
                }

                GetPropertiesRow().b = value;
            }
        }

        /// <summary>
        /// Clearing Delta keeps the colour scoring in CalculateDelta but turns off removal by
        /// tolerance.
        /// </summary>
        public double Delta
        {
            get
            {
                if(!GetPropertiesRow().IsDeltaNull())
                {
                    return GetPropertiesRow().Delta;
                }

                return 0.0;
            }
            set
            {
                if(value == 0.0)
                {
                    GetPropertiesRow().SetDeltaNull();
                    return;
                }

                GetPropertiesRow().Delta = value;
            }
        }

        /// <summary>
        /// Null or Undefined clears the status filter, which makes Search remove archived and
        /// historized rows; any other status is stored by its Code and read back through GetStatus.
        /// </summary>
        public SampleLifeCycleStatus SampleLifeCycleStatusFilter
        {
            get
            {
                if(!GetPropertiesRow().IsStatusNull())
                {
                    return SampleLifeCycleStatus.GetStatus(GetPropertiesRow().Status);
                }

                return SampleLifeCycleStatus.Undefined;
            }
            set
            {
                if((value == null) || (value == SampleLifeCycleStatus.Undefined))
                {
                    GetPropertiesRow().SetStatusNull();
                    return;
                }

                GetPropertiesRow().Status = value.Code;
            }
        }

        public Guid SubstrateOidFilter
        {
            get
            {
                if(!GetPropertiesRow().IsSubstrate_OIDNull())
                {
                    return GetPropertiesRow().Substrate_OID;
                }

                return Guid.Empty;
            }
            set
            {
                if(value == Guid.Empty)
                {
                    GetPropertiesRow().SetSubstrate_OIDNull();
                    return;
                }

                GetPropertiesRow().Substrate_OID = value;
            }
        }

        public Guid PartnerOidFilter
        {
            get
            {
                if(!GetPropertiesRow().IsPartner_OIDNull())
                {
                    return GetPropertiesRow().Partner_OID;
                }

                return Guid.Empty;
            }
            set
            {
                if(value == Guid.Empty)
                {
                    GetPropertiesRow().SetPartner_OIDNull();
                    return;
                }

                GetPropertiesRow().Partner_OID = value;
            }
        }

        public ICustomPropertyContainer CustomPropertySearch => throw new Exception("The method or operation is not implemented.");

        /// <summary>
        /// DateTime.MinValue stands for an unset bound: a null column reads as MinValue and writing
        /// MinValue clears the column. The other three date bounds work the same way on their own
        /// columns.
        /// </summary>
        public DateTime ModifiedBefore
        {
            get
            {
                if(!GetPropertiesRow().IsModifiedBeforeNull())
                {
                    return GetPropertiesRow().ModifiedBefore;
                }

                return DateTime.MinValue;
            }
            set
            {
                if(value == DateTime.MinValue)
                {
                    GetPropertiesRow().SetModifiedBeforeNull();
                    return;
                }

                GetPropertiesRow().ModifiedBefore = value;
            }
        }

        public DateTime ModifiedAfter
        {
            get
            {
                if(!GetPropertiesRow().IsModifiedAfterNull())
                {
                    return GetPropertiesRow().ModifiedAfter;
                }

                return DateTime.MinValue;
            }
            set
            {
                if(value == DateTime.MinValue)
                {
                    GetPropertiesRow().SetModifiedAfterNull();
                    return;
                }

                GetPropertiesRow().ModifiedAfter = value;
            }
        }

        public DateTime CreationBefore
        {
            get
            {
                if(!GetPropertiesRow().IsCreatedBeforeNull())
                {
                    return GetPropertiesRow().CreatedBefore;
                }

                return DateTime.MinValue;
            }
            set
            {
                if(value == DateTime.MinValue)
                {
                    GetPropertiesRow().SetCreatedBeforeNull();
                    return;
                }

                GetPropertiesRow().CreatedBefore = value;
            }
        }

        public DateTime CreationAfter
        {
            get
            {
                if(!GetPropertiesRow().IsCreatedAfterNull())
                {
                    return GetPropertiesRow().CreatedAfter;
                }

                return DateTime.MinValue;
            }
            set
            {
                if(value == DateTime.MinValue)
                {
                    GetPropertiesRow().SetCreatedAfterNull();
                    return;
                }

                GetPropertiesRow().CreatedAfter = value;
            }
        }

        /// <summary>
        /// A null column counts as true, so the option is on unless explicitly set to false; the
        /// setter always stores the value and never clears the column. IncludeDependent and
        /// GroupStandards behave the same way.
        /// </summary>
        public bool IncludeMaster
        {
            get
            {
                return GetPropertiesRow().IsIncludeMasterNull() || GetPropertiesRow().IncludeMaster;
            }

            set
            {
                GetPropertiesRow().IncludeMaster = value;
            }
        }

        public bool IncludeDependent
        {
            get
            {
                return GetPropertiesRow().IsIncludeDependentNull() || GetPropertiesRow().IncludeDependent;
            }

            set
            {
                GetPropertiesRow().IncludeDependent = value;
            }
        }

        public bool GroupStandards
        {
            get
            {
                return GetPropertiesRow().IsGroupStandardsNull() || GetPropertiesRow().GroupStandards;
            }

            set
            {
                GetPropertiesRow().GroupStandards = value;
            }
        }

        /// <summary>
        /// Gets the search result
        /// </summary>
        /// <returns>IStandardSearchItem enumerator</returns>
        public IEnumerator<IStandardSearchItem> GetSearchResultEnum()
        {
            // Builds a new list on every call, wrapping each SearchResult row together with the
            // dataset it belongs to; after Search the table holds no deleted rows because the
            // pruning steps accepted their changes.
            List<IStandardSearchItem> searchResult = new List<IStandardSearchItem>();
                               
            IEnumerator<StandardSearchDS.SearchResultRow>? enumerator =  GetStandardSearchDS().SearchResult.GetEnumerator();
            while(enumerator != null && enumerator.MoveNext())
            {
                StandardSearchDS.SearchResultRow searchResultRow = enumerator.Current;
                searchResult.Add(new StandardSearchItemImpl(GetStandardSearchDS(), searchResultRow));
            }

            return searchResult.GetEnumerator();            
        }

    }
}
