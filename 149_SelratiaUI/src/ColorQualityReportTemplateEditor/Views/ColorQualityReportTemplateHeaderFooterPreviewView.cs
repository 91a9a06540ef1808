/*
 * Member-less RamphastosView subclass; all behavior is inherited from the base.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateHeaderFooterPreviewView : RamphastosView
    {
    }
}
