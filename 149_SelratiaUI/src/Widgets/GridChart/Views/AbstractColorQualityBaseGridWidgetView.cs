/*
 * Empty view base class for the color quality grid widgets.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.GridChart.Views;

public class AbstractColorQualityBaseGridWidgetView : RamphastosView
{
}
