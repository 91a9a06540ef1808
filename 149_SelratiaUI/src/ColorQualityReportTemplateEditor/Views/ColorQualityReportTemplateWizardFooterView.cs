/*
 * Empty RamphastosView subclass that declares no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateWizardFooterView : RamphastosView
    {
    }
}
