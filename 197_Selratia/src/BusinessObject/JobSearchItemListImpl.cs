/*
 * Runs a job search through the persistence layer using a JobSearchDS whose single Properties row
 * carries the filter criteria. The filter properties read and write that row, mapping blank
 * strings, DateTime.MinValue, UNDEFINED values and null to a null column and back. Search hands
 * the DataSet to SelratiaPersistenceManager and then prunes SearchResult of copied records and,
 * when no status filter is set, of archived jobs. It then blanks partner names repeated within a
 * row. GetSearchResultEnum wraps the remaining rows in JobSearchItemImpl items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject;

internal class JobSearchItemListImpl : IJobSearchItemList
{
    /// <summary>
    /// Comma-joined codes; the passed filter also matches borderline and override-passed results,
    /// and the failed filter matches override-failed ones.
    /// </summary>
    private static readonly string PassedFilterPassed = Passed.PASSED.Code + "," + Passed.BORDERLINE.Code + "," + Passed.OVERRIDE_PASSED.Code;
    private static readonly string PassedFilterFailed = Passed.FAILED.Code + "," + Passed.OVERRIDE_FAILED.Code;
    /// <summary>
    /// The borderline filter is the single borderline code, formatted with the invariant culture so
    /// the string does not vary by locale.
    /// </summary>
    private static readonly string PassedFilterBorderline = Passed.BORDERLINE.Code.ToString(CultureInfo.InvariantCulture);
    private JobSearchDS jobSearchDs;

    /// <summary>
    /// Created lazily with exactly one Properties row; every filter column is then set to null so a
    /// new list starts with no criteria, whatever placeholder values AddPropertiesRow received.
    /// GetPropertiesRow and every filter property depend on that row sitting at index 0.
    /// </summary>
    public JobSearchDS GetJobSearchDS()
    {
        if (jobSearchDs == null)
        {
            jobSearchDs = new JobSearchDS();
            jobSearchDs.Properties.AddPropertiesRow(1, "", "", LifeCycleStatus.CREATION.Code, "", DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow, 10000, "", "", "", "", "", "", 0, Guid.Empty, "");
            jobSearchDs.Properties[0].SetBrandIDNull();
            jobSearchDs.Properties[0].SetBrandNameNull();
            jobSearchDs.Properties[0].SetCreatedAfterNull();
            jobSearchDs.Properties[0].SetCreatedBeforeNull();
            jobSearchDs.Properties[0].SetIDNull();
            jobSearchDs.Properties[0].SetMaxRecordsNull();
            jobSearchDs.Properties[0].SetModifiedAfterNull();
            jobSearchDs.Properties[0].SetModifiedBeforeNull();
            jobSearchDs.Properties[0].SetNameNull();
            jobSearchDs.Properties[0].SetPartnerIDNull();
            jobSearchDs.Properties[0].SetPartnerNameNull();
            jobSearchDs.Properties[0].SetPassedNull();
            jobSearchDs.Properties[0].SetStandardIDNull();
            jobSearchDs.Properties[0].SetStandardNameNull();
            jobSearchDs.Properties[0].SetStatusNull();
            jobSearchDs.Properties[0].SetRecordStatusNull();
            jobSearchDs.Properties[0].SetStartFolderOIDNull();
            jobSearchDs.Properties[0].SetUserIDNull();
        }

        return jobSearchDs;
    }

    public JobSearchDS.PropertiesRow GetPropertiesRow()
    {
        return GetJobSearchDS().Properties[0];
    }

    /// <summary>
    /// Each shorter overload forwards with defaults: wildcards on for ID, name and custom
    /// properties, off for brand name, and allGroups false.
    /// </summary>
    public void Search()
    {
        Search(true);
    }

    public void Search(bool appendWildcardsToId)
    {
        Search(appendWildcardsToId, true);
    }

    public void Search(bool appendWildcardsToId, bool appendWildcardsToName)
    {
        Search(appendWildcardsToId, appendWildcardsToName, true);
    }

    public void Search(bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties)
    {
        Search(appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, false);
    }

    public void Search(bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups)
    {
        Search(appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, allGroups, false);
    }

    public void Search(bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName)
    {
        // The results are then read back from the SearchResult table of this same DataSet.
        SelratiaPersistenceManager.Instance.Search(GetJobSearchDS(), appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, allGroups, appendWildcardsToBrandName);

        //remove these rows from the search result
        for (int i = GetJobSearchDS().SearchResult.Count - 1; i >= 0; i--)
        {
            // Walking backwards keeps the remaining indexes valid when Delete removes a row
            // outright, as it does for rows still in the added state.
            JobSearchDS.SearchResultRow row = GetJobSearchDS().SearchResult[i];
            if (!row.IsRecordStatusNull() && row.RecordStatus == 1) //Record status = 1 Means that the record has been copied an copy source given, on the server, these rows should not be returned.
            {
                row.Delete();
            }
            else if (!row.IsStatusNull() && GetJobSearchDS().Properties[0].IsStatusNull() && row.Status == LifeCycleStatus.ARCHIVED.Code)
            {
                //if lifecyclestate is not part of the search properties, archived jobs should be removed from search results
                row.Delete();
            }
        }

        // Commits the deletions so rows merely marked as deleted leave the table before the
        // partner pass and before any enumeration.
        GetJobSearchDS().AcceptChanges();

        RemoveDuplicatedPartners();
    }

    /// <summary>
    /// Within each row, blanks PartnerName2 or PartnerName3 when it repeats an earlier non-empty
    /// partner name of that row; e.g. A, A, B becomes A, "", B. The set is rebuilt for every row,
    /// so the same partner on different rows is kept, and null or empty names are left untouched.
    /// </summary>
    private void RemoveDuplicatedPartners()
    {
        if (jobSearchDs != null && jobSearchDs.SearchResult.Count > 0)
        {
            foreach (JobSearchDS.SearchResultRow row in jobSearchDs.SearchResult)
            {
                ISet<string> existingPartners = new SortedSet<string>();

                if (!row.IsPartnerName1Null() && row.PartnerName1.Length > 0)
                    existingPartners.Add(row.PartnerName1);

                if (!row.IsPartnerName2Null() && row.PartnerName2.Length > 0)
                {
                    if (!existingPartners.Contains(row.PartnerName2))
                        existingPartners.Add(row.PartnerName2);
                    else
                        row.PartnerName2 = "";
                }

                if (!row.IsPartnerName3Null() && row.PartnerName3.Length > 0)
                {
                    if (!existingPartners.Contains(row.PartnerName3))
                        existingPartners.Add(row.PartnerName3);
                    else
                        row.PartnerName3 = "";
                }
            }
        }
    }

    public void SearchAppend()
    {
        throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Blank or whitespace-only input clears the filter to null, and a null filter reads back as
    /// ""; other values are stored untrimmed. Every string filter below follows the same pattern.
    /// </summary>
    public string JobNameFilter
    {
        get
        {
            if (!GetPropertiesRow().IsNameNull())
                return GetPropertiesRow().Name;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetNameNull();
                return;
            }

            GetPropertiesRow().Name = value;
        }
    }

    public string JobIDFilter
    {
        get
        {
            if (!GetPropertiesRow().IsIDNull())
                return GetPropertiesRow().ID;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetIDNull();
                return;
            }

            GetPropertiesRow().ID = value;
        }
    }

    public string StandardNameFilter
    {
        get
        {
            if (!GetPropertiesRow().IsStandardNameNull())
                return GetPropertiesRow().StandardName;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetStandardNameNull();
                return;
            }

            GetPropertiesRow().StandardName = value;
        }
    }

    public string StandardIDFilter
    {
        get
        {
            if (!GetPropertiesRow().IsStandardIDNull())
                return GetPropertiesRow().StandardID;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetStandardIDNull();
                return;
            }

            GetPropertiesRow().StandardID = value;
        }
    }

    public string BrandNameFilter
    {
        get
        {
            if (!GetPropertiesRow().IsBrandNameNull())
                return GetPropertiesRow().BrandName;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetBrandNameNull();
                return;
            }

            GetPropertiesRow().BrandName = value;
        }
    }

    public string PartnerNameFilter
    {
        get
        {
            if (!GetPropertiesRow().IsPartnerNameNull())
                return GetPropertiesRow().PartnerName;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetPartnerNameNull();
                return;
            }

            GetPropertiesRow().PartnerName = value;
        }
    }

    public string UserIDFilter
    {
        get
        {
            if (!GetPropertiesRow().IsUserIDNull())
                return GetPropertiesRow().UserID;

            return "";
        }
        set
        {
            if (value == null || value.Trim().Length == 0)
            {
                GetPropertiesRow().SetUserIDNull();
                return;
            }

            GetPropertiesRow().UserID = value;
        }
    }

    /// <summary>
    /// DateTime.MinValue is the no-filter value in both directions: setting it nulls the column,
    /// and a null column reads back as MinValue. The other three date filters work the same way.
    /// </summary>
    public DateTime CreationAfter
    {
        get
        {
            if (!GetPropertiesRow().IsCreatedAfterNull())
                return GetPropertiesRow().CreatedAfter;

            return DateTime.MinValue;
        }
        set
        {
            if (value == DateTime.MinValue)
            {
                GetPropertiesRow().SetCreatedAfterNull();
                return;
            }

            GetPropertiesRow().CreatedAfter = value;
        }
    }

    public DateTime CreationBefore
    {
        get
        {
            if (!GetPropertiesRow().IsCreatedBeforeNull())
                return GetPropertiesRow().CreatedBefore;

            return DateTime.MinValue;
        }
        set
        {
            if (value == DateTime.MinValue)
            {
                GetPropertiesRow().SetCreatedBeforeNull();
                return;
            }

            GetPropertiesRow().CreatedBefore = value;
        }
    }

    public DateTime ModifiedBefore
    {
        get
        {
            if (!GetPropertiesRow().IsModifiedBeforeNull())
                return GetPropertiesRow().ModifiedBefore;

            return DateTime.MinValue;
        }
        set
        {
            if (value == DateTime.MinValue)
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
            if (!GetPropertiesRow().IsModifiedAfterNull())
                return GetPropertiesRow().ModifiedAfter;

            return DateTime.MinValue;
        }
        set
        {
            if (value == DateTime.MinValue)
            {
                GetPropertiesRow().SetModifiedAfterNull();
                return;
            }

            GetPropertiesRow().ModifiedAfter = value;
        }
    }

    /// <summary>
    /// The getter inverts the setter by exact string match on the stored code list, so a value
    /// written to the column in any other form reads back as UNDEFINED. Setting anything other than
    /// PASSED, FAILED or BORDERLINE, including UNDEFINED, clears the filter.
    /// </summary>
    public IPassed PassedFilter
    {
        get
        {
            if (GetPropertiesRow().IsPassedNull())
                return Passed.UNDEFINED;

            if (GetPropertiesRow().Passed == PassedFilterFailed)
                return Passed.FAILED;
            if (GetPropertiesRow().Passed == PassedFilterPassed)
                return Passed.PASSED;
            if (GetPropertiesRow().Passed == PassedFilterBorderline)
                return Passed.BORDERLINE;

            return Passed.UNDEFINED;
        }
        set
        {
            if (value == Passed.PASSED)
                GetPropertiesRow().Passed = PassedFilterPassed;
            else if (value == Passed.FAILED)
                GetPropertiesRow().Passed = PassedFilterFailed;
            else if (value == Passed.BORDERLINE)
                GetPropertiesRow().Passed = PassedFilterBorderline;
            else
                GetPropertiesRow().SetPassedNull();
        }
    }

    /// <summary>
    /// A null or UNDEFINED status clears the column; Search drops archived jobs only while this
    /// column is null.
    /// </summary>
    public ILifeCycleStatus LifeCycleStatusFilter
    {
        get
        {
            if (!GetPropertiesRow().IsStatusNull())
                return LifeCycleStatus.GetStatus(GetPropertiesRow().Status);

            return LifeCycleStatus.UNDEFINED;
        }
        set
        {
            if (value == null || value == LifeCycleStatus.UNDEFINED)
                GetPropertiesRow().SetStatusNull();
            else
                GetPropertiesRow().Status = value.Code;
        }
    }

    public ICustomPropertyContainer CustomPropertySearch
    {
        get
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Builds the list when called, skipping rows with RecordStatus 1 once more, so the enumerator
    /// covers the rows present at that moment; each item keeps a reference to its row in the shared
    /// DataSet.
    /// </summary>
    public IEnumerator<IJobSearchItem> GetSearchResultEnum()
    {
        List<IJobSearchItem> searchResults = new List<IJobSearchItem>();
        foreach (JobSearchDS.SearchResultRow searchResultRow in GetJobSearchDS().SearchResult)
        {
            if (searchResultRow.IsRecordStatusNull() || searchResultRow.RecordStatus != 1) //record status 1: The record has been copied an copy source given, on the server, these rows should not be returned.
                searchResults.Add(new JobSearchItemImpl(GetJobSearchDS(), searchResultRow));
        }
        return searchResults.GetEnumerator();
    }
}
