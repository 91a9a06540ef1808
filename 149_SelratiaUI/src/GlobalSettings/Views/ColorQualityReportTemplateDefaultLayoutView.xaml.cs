/*
 * Declares a view type whose body is empty; it derives from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityReportTemplateDefaultLayoutView : RamphastosView
{
}
