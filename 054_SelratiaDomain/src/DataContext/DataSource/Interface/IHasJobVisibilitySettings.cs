using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // all widgets that can display job/sequnces-informations have these settings
    // the settings may be aggregated afterwards by data context judging on the job/conditions selected in this
    public interface IHasJobVisibilitySettings
    {
        /// <summary>
        /// Visibility settings that the data context may merge across selected jobs and conditions.
        /// </summary>
        JobVisibilitySettings VisibilitySettings { get;  }
    }
}
