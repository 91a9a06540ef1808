/*
 * An empty view class that derives from RamphastosView and adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Lightbox.Views;

internal class LightboxView : RamphastosView
{
}
