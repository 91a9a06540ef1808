/*
 * A memberless view type whose only content is the RamphastosView base.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class ColorQualityDefaultLimitsView : RamphastosView
{

}
