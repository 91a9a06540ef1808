/*
 * Declares a view type that adds no members to its RamphastosView base.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityDefaultConditionsView : RamphastosView
{

}
