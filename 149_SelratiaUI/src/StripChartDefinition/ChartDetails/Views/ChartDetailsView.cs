/*
 * Empty view class deriving from RamphastosView, with no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.ChartDetails.Views;

public class ChartDetailsView
    : RamphastosView
{
}
