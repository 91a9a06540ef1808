/*
 * Four report template wizard steps: information, header, footer, then layout, in declaration
 * order.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ColorQualityReportTemplateWizardStepEnumeration
    {
        ReportTemplateInformation,
        ReportTemplateHeader,
        ReportTemplateFooter,
        ReportTemplateLayout
    }
}
