/*
 * Keeps the criteria and results of a master-standard search in one dataset that is built on first
 * use. The filter properties write into its single Properties row, Search hands the whole dataset
 * to the persistence manager, and SearchResult wraps the filled result rows as items. Blank
 * strings, the number 0 and the Undefined status are stored as database nulls, so an unset filter
 * and a cleared one look the same. After each search, rows for archived and historized samples are
 * purged unless a status filter is set.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using log4net;

using System.Collections.Generic;
using System.Data;

namespace Selratia.BusinessObject
{
    internal class MasterStandardSearchItemListImpl : IMasterStandardSearchItemList
    {
        /// <summary>
        /// Backing field for the dataset; it stays null until the property below is first read, and
        /// that read also creates the Properties row.
        /// </summary>
        private MasterStandardSearchDS masterStandardSearchDS;

        public MasterStandardSearchDS MasterStandardSearchDS
        {
            get
            {
                if (masterStandardSearchDS == null)
                {
                    masterStandardSearchDS = new MasterStandardSearchDS();
                    // Adds the one criteria row that every filter reads as Properties[0]; the
                    // filter columns among these values are set to null straight after, so a new
                    // search starts with no criteria.
                    masterStandardSearchDS.Properties.AddPropertiesRow(
                            1, "", "",
                            3, "", "", 0, 0, 0, 0, 0, SampleLifeCycleStatus.Undefined.Code,
                            0,
                            "",
                            "");

                    MasterStandardSearchDS.PropertiesRow pr = masterStandardSearchDS.Properties[0];
                    pr.SetaNull();
                    pr.SetbNull();
                    pr.SetBrandIDNull();
                    pr.SetBrandNameNull();
                    pr.SetCNull();
                    pr.SetDeltaNull();
                    pr.SethNull();
                    pr.SetLNull();
                    pr.SetStandardIDNull();
                    pr.SetStandardNameNull();
                    pr.SetStatusNull();
                    pr.SetPartnerNameNull();
                    pr.SetSubstrateNameNull();
                }
                return masterStandardSearchDS;
            }
        }

        /// <summary>
        /// Always index 0: the getter creates exactly one row and nothing here adds more, and
        /// reading MasterStandardSearchDS first guarantees that the row exists.
        /// </summary>
        public MasterStandardSearchDS.PropertiesRow PropertiesRow => MasterStandardSearchDS.Properties[0];

        public void Search()
        {
            Search(true);
        }

        /// <summary>
        /// The wildcard flag goes straight to the persistence layer; the parameterless overload
        /// passes true.
        /// </summary>
        public void Search(bool appendWildcardsToName)
        {
            SelratiaPersistenceManager.Instance.Search(MasterStandardSearchDS, appendWildcardsToName);
            // Now let us purge the dependent searchresult and the searchresult rows 
            // for archived and historized samples

            // We need to first clean the dependent searchresult table to make sure 
            // the parent rows are there!
            for (int i = MasterStandardSearchDS.DependentSearchResult.Rows.Count - 1; i >= 0; i--)
            {
                // Counting down keeps the remaining indexes valid even when a delete removes a row
                // at once.
                MasterStandardSearchDS.DependentSearchResultRow dsr = MasterStandardSearchDS.DependentSearchResult[i];
                // The purge runs only when no status filter is set, so a search that asks for any
                // status, Archived included, keeps every row it gets back; rows with a null status
                // are kept as well.
                if ((dsr.RowState != DataRowState.Deleted) && (dsr.IsStatusNull() == false) && (MasterStandardSearchDS.Properties[0].IsStatusNull()))
                {
                    if (dsr.Status == SampleLifeCycleStatus.Archived.Code || dsr.Status == SampleLifeCycleStatus.Historized.Code)
                    {
                        dsr.Delete();
                    }
                }
            }
            // Commits the deletes so the removed dependent rows are gone before the parent pass
            // walks the table.
            MasterStandardSearchDS.AcceptChanges();

            // Now clean the searchresult
            for (int i = MasterStandardSearchDS.SearchResult.Rows.Count - 1; i >= 0; i--)
            {
                MasterStandardSearchDS.SearchResultRow sr = MasterStandardSearchDS.SearchResult[i];
                if ((sr.RowState != DataRowState.Deleted) && (sr.IsStatusNull() == false) && (MasterStandardSearchDS.Properties[0].IsStatusNull()))
                {
                    if (sr.Status == SampleLifeCycleStatus.Archived.Code || sr.Status == SampleLifeCycleStatus.Historized.Code)
                    {
                        // A purged result row takes its dependent rows with it, matched by
                        // Master_Sample_OID, whatever their own status.
                        System.Guid sampleOid = sr.Sample_OID;

                        // Remove eventual children rows in the dependentsearchresult storage
                        for (int k = MasterStandardSearchDS.DependentSearchResult.Rows.Count - 1; k >= 0; k--)
                        {
                            MasterStandardSearchDS.DependentSearchResultRow dsr = MasterStandardSearchDS.DependentSearchResult[k];
                            if ((dsr.RowState != DataRowState.Deleted) && dsr.Master_Sample_OID == sampleOid)
                            {
                                dsr.Delete();
                            }
                        }
                        sr.Delete();
                    }
                }
            }
            // Commits the second pass; from here on SearchResult lists only the rows that were
            // kept.
            MasterStandardSearchDS.AcceptChanges();
        }

        /// <summary>
        /// String filters store null for null, empty or whitespace input and read a null back as an
        /// empty string; for example, setting "  " and then reading gives "". Non-blank input is
        /// stored untrimmed.
        /// </summary>
        public string NameFilter
        {
            get
            {
                if (PropertiesRow.IsStandardNameNull() == false)
                    return PropertiesRow.StandardName;
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetStandardNameNull();
                else
                    PropertiesRow.StandardName = value;
            }
        }

        /// <summary>
        /// Follows the same null-for-blank rule as NameFilter.
        /// </summary>
        public string IDFilter
        {
            get
            {
                if (PropertiesRow.IsStandardIDNull() == false)
                    return PropertiesRow.StandardID;
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetStandardIDNull();
                else
                    PropertiesRow.StandardID = value;
            }
        }

        public string BrandNameFilter
        {
            get
            {
                if (PropertiesRow.IsBrandNameNull() == false)
                    return PropertiesRow.BrandName;
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetBrandNameNull();
                else
                    PropertiesRow.BrandName = value;
            }
        }

        public string PartnerNameFilter
        {
            get
            {
                if (PropertiesRow.IsPartnerNameNull() == false)
                    return PropertiesRow.PartnerName;
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetPartnerNameNull();
                else
                    PropertiesRow.PartnerName = value;
            }
        }

        public string SubstrateNameFilter
        {
            get
            {
                if (PropertiesRow.IsSubstrateNameNull() == false)
                    return PropertiesRow.SubstrateName;
                return "";
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetSubstrateNameNull();
                else
                    PropertiesRow.SubstrateName = value;
            }
        }

        /// <summary>
        /// Numeric filters treat 0 as unset: setting 0 nulls the column and a null reads back as 0,
        /// so an exact 0 cannot be searched for. For example, L = 50 stores 50, and a later L = 0
        /// clears it.
        /// </summary>
        public double L
        {
            get
            {
                if (PropertiesRow.IsLNull() == false)
                    return PropertiesRow.L;
                return 0;
            }
            set
            {
                if ((value) == 0d) PropertiesRow.SetLNull(); else PropertiesRow.L = value;
            }
        }

        public double a
        {
            get
            {
                if (PropertiesRow.IsaNull() == false)
                    return PropertiesRow.a;
                return 0;
            }
            set
            {
                if ((value) == 0d) PropertiesRow.SetaNull(); else PropertiesRow.a = value;
            }
        }

        public double b
        {
            get
            {
                if (PropertiesRow.IsbNull() == false)
                    return PropertiesRow.b;
                return 0;
            }
            set
            {
                if ((value) == 0d) PropertiesRow.SetbNull(); else PropertiesRow.b = value;
            }
        }

        public double C
        {
            get
            {
                if (PropertiesRow.IsCNull() == false)
                    return PropertiesRow.C;
                return 0;
            }
            set
            {
                if ((value) == 0d) PropertiesRow.SetCNull(); else PropertiesRow.C = value;
            }
        }

        public double h
        {
            get
            {
                if (PropertiesRow.IshNull() == false)
                    return PropertiesRow.h;
                return 0;
            }
            set
            {
                if ((value) == 0d) PropertiesRow.SethNull(); else PropertiesRow.h = value;
            }
        }

        public double Delta
        {
            get
            {
                if (PropertiesRow.IsDeltaNull() == false)
                    return PropertiesRow.Delta;
                return 0;
            }
            set
            {
                if ((value) == 0d) PropertiesRow.SetDeltaNull(); else PropertiesRow.Delta = value;
            }
        }

        /// <summary>
        /// Null and Undefined both clear the column, and a null column reads back as Undefined.
        /// Setting any other status also switches off the archived/historized purge in Search.
        /// </summary>
        public SampleLifeCycleStatus SampleLifeCycleStatusFilter
        {
            get
            {
                if (PropertiesRow.IsStatusNull() == false)
                    return SampleLifeCycleStatus.GetStatus(PropertiesRow.Status);
                return SampleLifeCycleStatus.Undefined;
            }
            set
            {
                if (value == null || value == SampleLifeCycleStatus.Undefined)
                    PropertiesRow.SetStatusNull();
                else
                    PropertiesRow.Status = value.Code;
            }
        }

        public ICustomPropertyContainer CustomPropertySearch => throw new System.Exception("The method or operation is not implemented.");

        /// <summary>
        /// Builds a new list on every read, with one item per current result row; before any search
        /// it is empty.
        /// </summary>
        public IList<IMasterStandardSearchItem> SearchResult
        {
            get
            {
                System.Collections.Generic.List<IMasterStandardSearchItem> mstdl = new System.Collections.Generic.List<IMasterStandardSearchItem>();
                IEnumerator<MasterStandardSearchDS.SearchResultRow> sr = MasterStandardSearchDS.SearchResult.GetEnumerator();
                while (sr.MoveNext())
                {
                    MasterStandardSearchDS.SearchResultRow res = sr.Current;
                    mstdl.Add(new MasterStandardSearchItemImpl(MasterStandardSearchDS, res));
                }
                return mstdl;
            }
        }

        /// <summary>
        /// Enumerates a freshly built list, so later row removals do not disturb an enumeration
        /// already in progress.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IMasterStandardSearchItem> SearchResultEnum => SearchResult.GetEnumerator();
    }
}
