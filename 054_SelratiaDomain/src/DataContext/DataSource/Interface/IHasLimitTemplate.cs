using System.Collections.Generic;
using Selratia.Domain.DataContext.WidgetDataSource;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // can be a WidgetDataSource which uses a limit pointTemplaete
    public interface IHasLimitTemplate
    {
        /// <summary>
        /// Limit templates applied to the chart points.
        /// </summary>
        IList<LimitValueTemplate> LimitValueTemplates { get; }
    }
}
