/*
 * Empty RamphastosView subclass; all behavior is inherited from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateDataFieldSelectorView : RamphastosView
    {
    }
}
