/*
 * Member-less view class; everything it does comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateGridsterDataFieldView : RamphastosView
    {
    }
}
