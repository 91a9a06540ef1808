/*
 * Declares an empty view type deriving from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.TargetOrSubstrateAveraging.Views;

public class TargetOrSubstrateAveragingView
    : RamphastosView
{
}
