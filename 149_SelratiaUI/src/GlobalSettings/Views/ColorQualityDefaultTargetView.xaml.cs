/*
 * Declares a view type that adds no members to RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityDefaultTargetView : RamphastosView
{

}
