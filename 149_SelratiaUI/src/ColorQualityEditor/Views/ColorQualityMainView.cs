/*
 * Derives from RamphastosView and adds no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.Views;

public class ColorQualityMainView : RamphastosView
{
}
