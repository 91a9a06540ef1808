/*
 * A view type with an empty body, deriving from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityDefaultDisplayView : RamphastosView
{

}
