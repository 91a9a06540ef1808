/*
 * Where a data field may appear: header, footer, content, or combinations.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ReportTemplateDataFieldCompatibilityEnumeration
    {
        HeaderOrFooterOrContent,
        HeaderOrFooter,
        Content
    }
}
