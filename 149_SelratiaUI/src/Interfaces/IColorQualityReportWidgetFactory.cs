/*
 * Builds the report widgets for one ColorQuality under a report template as an enumerable, and
 * separately builds a widget from an error message string.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Ui.SingleReports.Models;

namespace Selratia.Ui.Interfaces
{
    public interface IColorQualityReportWidgetFactory
    {
         IEnumerable<ReportWidget> InitColorQualitySingleReportWidgets(ColorQuality cq, ColorQualityReportTemplate reportTemplate);

         ReportWidget ErrorWidget(string error);
    }
}
