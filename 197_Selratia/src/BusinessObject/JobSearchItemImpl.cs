/*
 * Wraps one row of a job search result, turning null Name and ID columns into empty strings and
 * exposing the row's Folder_OID as the job's OID.
 */
using System;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject;

internal class JobSearchItemImpl : IJobSearchItem, ISearchItem<JobSearchDS.SearchResultRow>
{
    private JobSearchDS jobSearchDS;
    private readonly JobSearchDS.SearchResultRow searchResultRow;

    public JobSearchItemImpl(JobSearchDS jobSearchDs, JobSearchDS.SearchResultRow searchResultRow)
    {
        jobSearchDS = jobSearchDs;
        this.searchResultRow = searchResultRow;
    }

    /// <summary>
    /// Builds a new JobImpl from OID on every read; Sequence is fixed at -1 for search items.
    /// </summary>
    public IJob Job => new JobImpl(OID);

    public string Name
    {
        get
        {
            if (SearchResultRow.IsNameNull())
                return "";
            return SearchResultRow.Name;
        }
    }

    public string ID
    {
        get
        {
            if (SearchResultRow.IsIDNull())
                return "";
            return SearchResultRow.ID;
        }
    }

    public Guid OID => SearchResultRow.Folder_OID;

    public int Sequence => -1;

    public JobSearchDS.SearchResultRow SearchResultRow => searchResultRow;
}
