/*
 * A view type with no body members, deriving from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityReportTemplateDefaultFooterView : RamphastosView
{
}
