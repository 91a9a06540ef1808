/*
 * RamphastosView subclass with no members and no added behavior.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateWizardLayoutView : RamphastosView
    {
    }
}
