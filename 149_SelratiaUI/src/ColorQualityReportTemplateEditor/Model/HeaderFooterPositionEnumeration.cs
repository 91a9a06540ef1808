/*
 * Three horizontal positions; Left is value 0 and therefore the default.
 */
namespace Selratia.Ui.ColorQualityReportTemplateEditor.Model
{
    public enum HeaderFooterPositionEnumeration
    {
        Left,
        Center,
        Right
    }
}
