/*
 * Declares an empty Ramphastos view class for the colorimetry widget.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Colorimetry.Views
{
    internal class ColorimetryView : RamphastosView
    {
    }
}
