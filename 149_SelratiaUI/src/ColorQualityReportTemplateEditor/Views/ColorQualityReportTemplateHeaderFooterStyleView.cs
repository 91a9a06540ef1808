/*
 * Empty view class deriving from RamphastosView with no additions.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateHeaderFooterStyleView : RamphastosView
    {
    }
}
