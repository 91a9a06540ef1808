/*
 * A job search hit over a JobSearchDS result row, exposing the job, its name and its ID.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IJobSearchItem : ISearchItem<JobSearchDS.SearchResultRow> 
    {
        IJob Job { get; }
        string Name { get; }
        string ID { get; }
    }
}
