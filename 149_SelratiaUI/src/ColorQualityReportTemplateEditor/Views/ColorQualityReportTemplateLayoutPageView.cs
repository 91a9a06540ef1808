/*
 * RamphastosView subclass without members; the base supplies all behavior.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateLayoutPageView : RamphastosView
    {
    }
}
