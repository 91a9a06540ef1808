/*
 * Page orientation for a report template: portrait or landscape.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ReportTemplateOrientationEnumeration
    {
        Portrait,
        Landscape
    }
}
