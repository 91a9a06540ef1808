/*
 * Declares a view type that adds nothing beyond its RamphastosView base.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityDefaultJobInformationView : RamphastosView
{

}
