using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the dashboard pages of a job layout tab: the default pages of a tab type, and a new
    /// user page seeded with the tab's first authorized widgets.
    /// </summary>
    public interface IJobLayoutSettingsFactory
    {
        ImprovedObservableCollection<JobLayoutPageItem> InitDefaultLayoutPageItems(JobLayoutTabType aJobLayoutTabType);

        JobLayoutPageItem CreateNewJobLayoutPageItemWithOneDefaultWidget(JobLayoutTabType aJobLayoutTabType, string title);
    }
}
