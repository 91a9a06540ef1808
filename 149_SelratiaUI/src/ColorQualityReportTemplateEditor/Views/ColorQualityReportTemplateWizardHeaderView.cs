/*
 * Member-less view type; all behavior comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateWizardHeaderView : RamphastosView
    {
    }
}
