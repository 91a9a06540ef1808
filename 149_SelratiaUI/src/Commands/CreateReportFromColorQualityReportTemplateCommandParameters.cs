/*
 * Holds the inputs for the color-quality report command in read-only fields: the main view model
 * that shows the report, the color quality to report on, and an optional template. When the
 * template is null, the command resolves one from the color quality's stored template Oid or from
 * default values.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class CreateReportFromColorQualityReportTemplateCommandParameters : ContextMenuParameters
    {
        public readonly ColorQuality ColorQuality;
        public readonly IMainViewModel MainViewModel;
        public readonly ColorQualityReportTemplate? ColorQualityReportTemplate;

        public CreateReportFromColorQualityReportTemplateCommandParameters(IMainViewModel mainViewModel,
            ColorQuality colorQuality, ColorQualityReportTemplate? colorQualityReportTemplate)
        {
            ColorQuality = colorQuality;
            MainViewModel = mainViewModel;
            ColorQualityReportTemplate = colorQualityReportTemplate;
        }
    }
}
