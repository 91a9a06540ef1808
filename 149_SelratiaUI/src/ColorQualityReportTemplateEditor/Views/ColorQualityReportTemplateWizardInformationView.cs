/*
 * Empty view class; everything is inherited from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateWizardInformationView : RamphastosView
    {
    }
}
