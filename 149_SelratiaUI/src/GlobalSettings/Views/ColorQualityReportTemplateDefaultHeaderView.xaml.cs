/*
 * Declares an empty view type on top of RamphastosView, with no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityReportTemplateDefaultHeaderView : RamphastosView
{
}
