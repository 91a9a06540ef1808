/*
 * Declares TemplateChartView, a RamphastosView subclass that adds no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.TemplateChart.Views;

public class TemplateChartView : RamphastosView
{
}
