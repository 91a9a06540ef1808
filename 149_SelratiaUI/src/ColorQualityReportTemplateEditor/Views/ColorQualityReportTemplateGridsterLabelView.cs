/*
 * Empty RamphastosView subclass that adds no members or behavior.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateGridsterLabelView : RamphastosView
    {
    }
}
