/*
 * Internal subclass of RamphastosView that declares no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.Views;

class ColorQualityTitleView : RamphastosView
{
}
