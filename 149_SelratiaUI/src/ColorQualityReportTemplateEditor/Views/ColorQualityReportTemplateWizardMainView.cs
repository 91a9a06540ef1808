/*
 * Empty RamphastosView subclass; the base class provides all behavior.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Views
{
    public class ColorQualityReportTemplateWizardMainView : RamphastosView
    {
    }
}
