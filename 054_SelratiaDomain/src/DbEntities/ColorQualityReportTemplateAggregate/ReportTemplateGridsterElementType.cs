/*
 * An element in a report template grid: label, data field, widget.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ReportTemplateGridsterElementType
    {
        Label,
        DataField,
        Widget
    }
}
